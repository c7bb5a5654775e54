/*
 * Clears the object's Text, ignoring any exception when that fails, and always passes the object
 * to ObjectPooler.Destroy. Also offers a plain kill and a hide that only deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuickAnimation : MonoBehaviour {

	public void destroyObject() {
		try {
			this.gameObject.GetComponent <Transform> ().GetComponent <Text> ().text = string.Empty;

		} catch (System.Exception) {

		} finally {
			ObjectPooler.Destroy (this.gameObject);
		}
	}

	public void kill(){
		ObjectPooler.Destroy (this.gameObject);
	}

	public void hide() {
		Debug.Log ("HIDE OBJECT");
		this.gameObject.SetActive (false);
	}
}
