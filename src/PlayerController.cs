/*
 * Routes the attack, shout, block and sleep UI commands to the Player component on playerObj. Each
 * command is ignored with a log line unless player.isTurn() is true. Start re-reads the Transform
 * and Player from playerObj, so playerObj must be assigned before the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
	
	public GameObject playerObj;
	private Transform playerTransform;
	private Player player;
	public GameObject gameMenu;


	public AudioSource audioSource;

	private int facingDirection;

	public PlayerController(GameObject gameObject) {
		this.playerObj = gameObject;
		this.playerTransform = playerObj.GetComponent <Transform> ();
		this.player = this.playerObj.GetComponent <Player> ();
		this.facingDirection = -1;
	}

	void Start () {
		playerTransform = playerObj.GetComponent <Transform> ();
		player = this.playerObj.GetComponent <Player> ();
		facingDirection = 1;

	}
	


	/// <summary>
	/// Every command repeats this turn guard, so a new command needs the same guard to keep it from
	/// acting out of turn.
	/// </summary>
	public void attack() {
		if (!player.isTurn ()) {
			Debug.Log ("Error: Not your turn yet");
			return;
		
		}
		player.attack ();
	}



	public void shout() {
		if (!player.isTurn ()) {
			Debug.Log ("Error: Not your turn yet");
			return;

		}

		player.shout ();

	}

	public void block() {
		if (!player.isTurn ()) {
			Debug.Log ("Error: Not your turn yet");
			return;

		}

		player.block ();

	}

	public void sleep() {
		if (!player.isTurn ()) {
			Debug.Log ("Error: Not your turn yet");
			return;

		}

		player.sleep ();

	}


}
