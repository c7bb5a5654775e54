using UnityEngine;

public class LootText : MonoBehaviour {
	public LootAnimator lootAnimator;

	//attached to LootText button
	public void animateNext() {
		// Each press resumes the counter that paused at the end of the previous line.
		lootAnimator.startAnimation();
	}
}
