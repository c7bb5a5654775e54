/*
 * On Awake, when the gameFinished pref is 1, hides the lanista and the battle button and shows the
 * roam button.
 */
using UnityEngine;

public class Lanista : MonoBehaviour {

	public GameObject battleButton;
	public GameObject roamButton;
	public GameObject lanista;
	// Use this for initialization
	void Awake () {
		if(PlayerPrefs.GetInt("gameFinished", 0) == 1) {
			lanista.SetActive(false);
			battleButton.SetActive(false);
			roamButton.SetActive(true);
		}
	}
}
