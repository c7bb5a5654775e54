/*
 * Drives one action button. Holding a press for 0.1 seconds spawns a description popup, and
 * releasing or leaving the button destroys it. A click sends the action id to gameStatus.doAction.
 * The hold timer and refresh only run when an owner calls update each frame. initiate must run
 * first, because refresh reads the action and gameStatus it stores.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PointerListener : MonoBehaviour, IPointerDownHandler, IPointerExitHandler, IPointerUpHandler {



	public GameObject descriptionPrefab;
	public GameStatus gameStatus;
	public int id;
	public Image iconImage;
	public Button button;
	private GameObject tempObject;

	private float timePressed;
	private bool isPressed;

	private Action action;
	private bool isPassive;

	private bool isLocked;

	private bool isComputerApp;

	private int keyPositionID;

	public void OnPointerDown(PointerEventData eventData) {
		isPressed = true;
		timePressed = 0f;

	}

	/// <summary>
	/// The hold timer advances only while pressed and fires once, because isPressed is cleared when
	/// the popup appears. changeOccurred triggers a re-check of affordability.
	/// </summary>
	public void update(float deltaTime, bool changeOccurred) {
		if (isPressed) {
			Debug.Log ("IS PRESSED");
			this.timePressed += deltaTime;
			if (timePressed >= 0.1f) {
				isPressed = false;
				showDescription ();
			}
		}
		if (changeOccurred) {
			this.refresh ();
		}
	}

	public void showDescription() {
		this.tempObject = Instantiate (descriptionPrefab);
		Transform descTransform = tempObject.GetComponent <Transform> ();
		descTransform.GetComponent <ActionDescription> ().initiateDescription (gameStatus.getActionByID(id));
		descTransform.SetParent (this.transform);
		descTransform.position = this.transform.position;
		descTransform.localScale = new Vector3 (1f, 1f, 1f);

	}

	public void initiate(int id, GameStatus gameStatus, int keyPositionID) {
		this.keyPositionID = keyPositionID;
		this.id = id;
		this.gameStatus = gameStatus;
		action = gameStatus.getActionByID (id);
		isPassive = action.category == -1;

		isComputerApp = !Application.isMobilePlatform && !Application.isConsolePlatform;


	}

	public void OnPointerUp(PointerEventData eventData) {
		isPressed = false;
		Destroy (tempObject);
	}

	public void click() {
		gameStatus.doAction (id, this);
	}

	public void setLock() {
		disable ();
		isLocked = true;
		this.refresh ();
	}

	public void unlock() {
		enable ();
		isLocked = false;
		this.refresh ();
	}

	// When something happens we refresh, check if player has enough mana
	// theoretically speaking it will have strength, since we are abstracting the strength -> stamina conversion

	public void refresh() {
		// The order matters. Freezing disables every button except id 3, and passive buttons are
		// always disabled. Locked buttons and id 3 keep their current state, and only the rest
		// compare cost with resources.
		if (gameStatus.getIsFrozen() && id != 3) {
			disable ();
			return;
		}
		if (isPassive) {
			disable ();
			return;
		}
		if (isLocked) {
			return;
		}
		if (id == 3) {
			return;
		}
		// Resources are truncated before the comparison: 5.9 stamina counts as 5, so a stamina
		// cost of 6 disables the button.
		int stam = (int)gameStatus.currentStamina;
		int mana = (int)gameStatus.currentMana;
		if (action.getStaminaCost () > stam || action.getManaCost () > mana) {
			disable ();
		} else {
			enable ();
		}
	}

	/// <summary>
	/// IsActive is false once the Button is disabled, so repeated calls do not re-tint. enable
	/// mirrors this.
	/// </summary>
	private void disable() {
		if (!button.IsActive ()) {
			return;
		}
		iconImage.color = new Color(0.4f,0.4f,0.4f);
		button.enabled = false;
	}

	private void enable() {
		if (button.IsActive ()) {
			return;
		}
		iconImage.color = new Color(1f,1f,1f);
		button.enabled = true;
	}

	public void setPassive() {
		button.enabled = false;
	}

	/// <summary>
	/// Leaving the button counts as a release, so the popup never outlives the pointer.
	/// </summary>
	public void OnPointerExit(PointerEventData eventData) {
		OnPointerUp (eventData);

	}


}
