/*
 * Holds the purchase and error panels. Start copies the serialized references into static fields,
 * so calls from other objects reach the panels without a reference to this instance. Start hides
 * both panels and fires the hide trigger. The purchase panel is shown with SetActive but hidden
 * through its animator, while the error panel is switched with SetActive both ways.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseIndicatorScreen : MonoBehaviour {

	public GameObject ErrorScreen;
	public GameObject PurchaseScreen;
	public Animator ErrorScreenAnimator;
	public Animator PurchaseScreenAnimator;


	/// <summary>
	/// Whichever instance ran Start last owns these, and every method checks them for null.
	/// </summary>
	private static GameObject staticErrorScreen;
	private static GameObject staticPurchaseScreen;
	private static Animator staticErrorAnimator;
	private static Animator staticPurchaseScreenAnimator;

	void Start () {
		ErrorScreen.SetActive (false);
		PurchaseScreen.SetActive (false);
		staticErrorScreen = this.ErrorScreen;
		staticPurchaseScreen = this.PurchaseScreen;
		staticErrorAnimator = this.ErrorScreenAnimator;
		staticPurchaseScreenAnimator = this.PurchaseScreenAnimator;

		Debug.Log ("START Purchase animator: " + this.PurchaseScreenAnimator);
		Debug.Log ("START Error animator: " + ErrorScreenAnimator);
		this.hidePurchaseScreen ();
	}

	/// <summary>
	/// Deactivates the purchase panel first so the two panels never show together.
	/// </summary>
	public void showErrorScreen() {
		Debug.Log ("Show errorSCreen");
        if (staticPurchaseScreen != null) {
            if (staticPurchaseScreen.activeSelf) {
                staticPurchaseScreen.SetActive(false);
            }
        }
		if (staticErrorScreen != null) {
			staticErrorScreen.SetActive (true);
		}
		
	}

	public void showPurchaseScreen() {
		Debug.Log ("Show Purchase screen");
		if (staticPurchaseScreen != null) {
			staticPurchaseScreen.SetActive (true);
		}

	}

	public void hideErrorScreen() {
		if (staticErrorScreen != null) {
			staticErrorScreen.SetActive (false);
		}
	}

	public void check() {
		Debug.Log ("CHECK");
		Debug.Log ("Purchase : " + this.PurchaseScreen);
		Debug.Log ("Error : " + this.ErrorScreen);

		Debug.Log ("Purchase animator: " + this.PurchaseScreenAnimator);
		Debug.Log ("Error animator: " + this.ErrorScreenAnimator);

		Debug.Log ("STATIC Purchase animator: " + staticPurchaseScreenAnimator);
		Debug.Log ("STATIC Error animator: " + staticErrorAnimator);
	}

	/// <summary>
	/// Hides through the animator's hide trigger, not SetActive, so the panel object stays active
	/// until the animation acts.
	/// </summary>
	public void hidePurchaseScreen() {
		Debug.Log ("HidePurchase screen");
		Debug.Log ("Purchase : " + this.PurchaseScreen);
		Debug.Log ("Error : " + this.ErrorScreen);
		if (staticPurchaseScreenAnimator != null) {
			staticPurchaseScreenAnimator.SetTrigger ("hide");
		}
	}

}
