/*
 * Lets other code fire the assigned UI button's click listeners without the button being pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : MonoBehaviour {

	public Button button;

	public void click(){
		button.onClick.Invoke();
	}
	
}
