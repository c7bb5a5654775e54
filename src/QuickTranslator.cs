/*
 * Replaces the attached Text's content once, at start, with its translation through a new
 * Translator.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickTranslator : MonoBehaviour {

	void Start () {
		Text label = GetComponent <Text> ();
		label.text = new Translator ().translate (label.text);
	}
	
	void Update () {
		
	}
}
