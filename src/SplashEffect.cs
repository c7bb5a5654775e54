using UnityEngine;

public class SplashEffect : MonoBehaviour {
	public float length = 0.5f;
	private bool looping;
	private float timeLeft;

	void OnEnable() {
		looping = true;
	}

	public bool isActive() {
		return looping;
	}

	// Plays once more, then goes back to the pool.
	public void setLiveOnce() {
		looping = false;
		timeLeft = length;
	}

	void Update() {
		if(looping) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if(timeLeft <= 0f) {
			ObjectPooler.Destroy(gameObject);
		}
	}
}
