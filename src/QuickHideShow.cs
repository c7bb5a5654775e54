/*
 * Toggles sets of objects with this component's enabled state. On enable, it hides the language
 * objects when showEn is set and the language is not "en", and hides the listed objects when
 * hideOnEnable is set. On disable, it shows the listed objects again.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickHideShow : MonoBehaviour {

	[SerializeField]
	GameObject[] objectsToHideOrShow;
	[SerializeField]
	GameObject[] languageToHide;
	[SerializeField]
	bool showEn;

	[SerializeField]
	bool hideOnEnable = true;

	public void OnEnable () {
		if (languageToHide != null && showEn) {
			if (Translator.getLanguage () != "en") {
				for (int i = 0; i < languageToHide.Length; i++) {
					languageToHide [i].SetActive (false);
				}
			}
		}
		if (hideOnEnable && objectsToHideOrShow != null) {
			for (int i = 0; i < objectsToHideOrShow.Length; i++) {
				objectsToHideOrShow [i].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Shows the listed objects regardless of hideOnEnable, and the language objects stay as they
	/// were.
	/// </summary>
	void OnDisable() {
		if (objectsToHideOrShow == null) {
			return;
		}

		for (int i = 0; i < objectsToHideOrShow.Length; i++) {
			objectsToHideOrShow[i].SetActive (true);
		}
	}
}
