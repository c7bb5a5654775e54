using UnityEngine;

public class Opponent : MonoBehaviour
{

		public GameObject opponent;
		public GameObject CBTprefab;
		public GameObject Splash;
		
		/// <summary>
		/// The health of this opponent.
		/// </summary>
		public int health;
		
		/// <summary>
		/// The mana of this instance.
		/// </summary>
		int mana;
		
		/// <summary>
		/// The stamina of this instance.
		/// </summary>
		int stamina;
		
		/// <summary>
		/// The armor of this instance.
		/// </summary>
		int armor;
		
		/// <summary>
		/// The attack of this instance.
		/// </summary>
		int attack;
		
		/// <summary>
		/// The ability of this instance.
		/// </summary>
		int ability;
		
		public int level;
		private int pointsToAllocate;
		
		public int strength;
		public int agility;
		public int intellect;
		public int luck;
		
		public string opponentClass;
		
		private int[] attribute = new int[4];
		
		public bool alive = true;
	
	


		// Use this for initialization

		void Start ()
		{
			initiateOpponent ();
		}
	
		// Update is called once per frame

		void Update ()
		{
	
		}

		/// <summary>
		/// Initiate the opponent.
		/// </summary>
		private void initiateOpponent ()
		{
				// Three points per level, e.g. level 5 gives 15.
				pointsToAllocate = level * 3;
				health = 100;
		}

		/// <summary>
		/// Check if the instance is alive.
		/// </summary>
		private void checkIfAlive ()
		{
				// The alive flag keeps the sprite from turning again on later checks.
				if (health < 1 && alive) {
						alive = false;
						opponent.transform.FindChild ("Opponent Sprite").GetComponent<Transform> ().Rotate (0, 0, -90);
				}
		}

		/// <summary>
		/// Updates the display.
		/// </summary>
		private void updateDisplay ()
		{

		}

		/// <summary>
		/// Initializes the splash.
		/// </summary>
		
		private void initSplash()
		{
				GameObject splash = Instantiate(Splash);
				splash.transform.SetParent(opponent.transform);

				// Place the splash on the opponent.
				splash.transform.position = opponent.transform.position;
				
				// Keep the same scale as the opponent:
				splash.transform.localScale = opponent.transform.localScale;
				
				// Plays the animation before destroying it.
				float time = splash.GetComponent<Animator> ().GetCurrentAnimatorClipInfo (0) [0].clip.length;

				splash.GetComponent<Animator> ().SetTrigger ("Hit");
				
				// destroys the gameobject after the appropriate time:
				Destroy (splash.gameObject, time);
		}
		
}
