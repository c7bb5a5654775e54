/*
 * Keeps one menu shown at a time by hiding the previous one first.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	public Menu currentMenu;

	public void ShowMenu(Menu menu) {
		if(currentMenu != null) {
			currentMenu.gameObject.SetActive(false);
		}
		menu.gameObject.SetActive(true);
		currentMenu = menu;
	}
}
