/*
 * Fills a description panel from an Action: a cost of 10 stamina and 0 mana reads "Stamina: 10
 * Mana: 0".
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionDescription : MonoBehaviour {
	public Text nameText, descriptionText, costText;

	public void initiateDescription(Action action) {
		nameText.text = action.name;
		descriptionText.text = action.description;
		costText.text = "Stamina: " + action.getStaminaCost() + "  Mana: " + action.getManaCost();
	}
}
