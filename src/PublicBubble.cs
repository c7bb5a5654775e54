/*
 * Shows random crowd speech bubbles. Awake registers with the GameStatus object found by name and
 * prebuilds five hidden TextBubble children. The owner's per-frame update call rolls for a bubble
 * each bubbleTime seconds, and every shown bubble gets a QueueObject in
 * GameStatus.objectsInQueueList that hides it after bubbleLifeTime. hide stops new random bubbles
 * but leaves the ones already shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PublicBubble : MonoBehaviour {


	public int distance;
	private TextBubble[] textBubble;
	private const int childCount = 5;
	private float timeSinceLastBubble;
	private bool isHidden;
	private GameStatus gameStatus;

	private int id;

	private int bubbleChance = 30;
	private float bubbleTime = 2.5f;
	private float bubbleLifeTime = 2.75f;

	/// <summary>
	/// Later crowds talk more often but more slowly: id 2 gives a 35% chance every 3.4 seconds.
	/// Without this call, the 30% and 2.5 second defaults apply.
	/// </summary>
	public void setID(int id) {
		this.id = id;
		bubbleChance = 25 + id * 5;
		bubbleTime = 3f + 0.2f * id;
	}

	void Awake() {
		if (distance == 2) {
			GetComponent <Transform> ().localPosition = Vector3.zero;
		}
		GetComponent <Transform> ().GetComponent <Canvas> ().sortingLayerName = "BehindGladiator";
		this.gameStatus = GameObject.Find ("GameStatus").GetComponent <Transform> ().GetComponent <GameStatus> ();
		gameStatus.addPublicBubble (this);
		GameObject bubble = Resources.Load <GameObject> ("Prefabs/textBubblePrefab");

		this.textBubble = new TextBubble[childCount];

		for (int i = 0; i < childCount; i++) {
			GameObject tempBubble = Instantiate (bubble);
			tempBubble.SetActive (false);
			Transform tempTransform = tempBubble.GetComponent <Transform> ();
			tempTransform.SetParent (this.transform);
			tempTransform.localScale = this.transform.localScale;
			tempTransform.localPosition = new Vector2 (150f, 0.05f);
			TextBubble textBubble = tempTransform.GetComponent <TextBubble> ();
			textBubble.isBattle = true;
			textBubble.setDistance (distance);
			this.textBubble [i] = textBubble;
			this.textBubble [i].initiate (gameStatus);
		}
	}

	public void hide() {
		isHidden = true;
	}

	/// <summary>
	/// Random.Range excludes its upper bound, so indexes run from 0 to 4. If the picked bubble is
	/// already active, the roll is lost rather than retried.
	/// </summary>
	private void showRandomBubble() {
		int randID = Random.Range (0, childCount);
		if (!textBubble [randID].isActive ()) {
			textBubble [randID].show ();
			GameStatus.objectsInQueueList.Add (new QueueObject (bubbleLifeTime, textBubble [randID].hide));
		}
	}

	public void update (float deltaTime) {
		if (isHidden) {
			return;
		}
		timeSinceLastBubble += deltaTime;
		// The timer resets whether or not the roll succeeds, so at most one bubble starts per
		// interval.
		if (timeSinceLastBubble >= bubbleTime) {
			if (Random.Range (0, 100) < bubbleChance) {
				showRandomBubble ();
			}
			timeSinceLastBubble = 0f;
		}
	}

	/// <summary>
	/// Screams on every idle bubble at once and skips bubbles that are already showing, so no
	/// bubble gets a second hide queued.
	/// </summary>
	public void showCrowdScream() {
		for (int i = 0; i < childCount; i++) {
			if (!textBubble [i].isActive ()) {
				textBubble [i].showScream ();
				GameStatus.objectsInQueueList.Add (new QueueObject (bubbleLifeTime, textBubble [i].hide));
			}
		}
	}

	public void showGameOverScream() {
		for (int i = 0; i < childCount; i++) {
			if (!textBubble [i].isActive ()) {
				textBubble [i].showScream ();
				GameStatus.objectsInQueueList.Add (new QueueObject (bubbleLifeTime, textBubble [i].hide));
			}
		}
	}
}
