/*
 * Shows a line by writing it into the text and activating the bubble's object, and hides it by
 * deactivating that object. show and showScream pick a random line from the translator's gladiator
 * arrays, so initiate must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBubble : MonoBehaviour {
	public Text text;
	public bool isBattle;
	private GameStatus gameStatus;

	public void initiate(GameStatus gameStatus) {
		this.gameStatus = gameStatus;
	}

	// Farther rows of the crowd get smaller bubbles.
	public void setDistance(int distance) {
		// This multiplies the current scale, so repeated calls compound: distance 2 gives 0.6,
		// twice gives 0.36.
		transform.localScale = transform.localScale * (1f - 0.2f * distance);
	}

	public bool isActive() {
		return gameObject.activeSelf;
	}

	public void say(string line) {
		text.text = line;
		gameObject.SetActive(true);
	}

	public void show() {
		sayRandom("public");
	}

	public void showScream() {
		sayRandom("crowd");
	}

	private void sayRandom(string arrayName) {
		string[] lines = gameStatus.translator.getGladiatorStringArray(arrayName);
		say(lines[Random.Range(0, lines.Length)]);
	}

	public void hide() {
		gameObject.SetActive(false);
	}
}
