/*
 * Runs a callback once after a delay: the owner calls update every frame with the elapsed time,
 * and a false return means the callback has fired and the entry can be dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class QueueObject {

	public delegate void actionInQueue();
	actionInQueue method;
	float timeToLive;
	float currentLifeTime;
	public QueueObject(float timeToLive, actionInQueue method) {
		this.timeToLive = timeToLive;
		this.method = method;
	}
	public bool update(float deltaTime) {
		currentLifeTime += deltaTime;
		if (currentLifeTime >= timeToLive) {
			method();
			return false;
		}
		return true;
	}
}
