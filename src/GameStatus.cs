/*
 * Runs a battle between the player and currentEnemy as alternating turns, and drives the per-frame
 * updates for queued callbacks, missiles, crowd bubbles, loot and action buttons. Awake loads the
 * actions from Setup/Actions. Start wires the buttons and opens the player's turn, or in town,
 * with no enemy, only starts music. A player action spends stamina and mana, and each move ends
 * with endTurn, which begins the other fighter's turn; the enemy's move is queued one second
 * later. endBattle sets battleOver once, after which turns, damage and enemy moves stop.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameStatus : MonoBehaviour {
	public Player player, currentEnemy;
	public PointerListener[] actionButtons;
	public LootAnimator lootAnimator;
	public Menu gameOverMenu;
	public AudioSource audioSource;
	public Translator translator = new Translator();
	/// <summary>
	/// Stamina and mana belong to the player's side and live here rather than on Player.
	/// Player.sleep refills both to 100.
	/// </summary>
	public float currentStamina = 100f, currentMana = 100f;
	public int chanceToBounce, crowdBonus;
	public bool battleOver;
	public List<PublicBubble> publicBubbles = new List<PublicBubble>();

	public const string GAME_TO_RESET = "gameToReset";
	/// <summary>
	/// Static so any script can queue a callback without a reference. Awake clears it, so a
	/// reloaded scene does not inherit callbacks from the previous one.
	/// </summary>
	public static List<QueueObject> objectsInQueueList = new List<QueueObject>();

	public static string gladiatorClass {
		// Reads "warrior" when no class was ever saved.
		get { return PlayerPrefs.GetString("gladiatorClass", "warrior"); }
	}

	private List<Action> actions = new List<Action>();
	private Player turn;
	private string lastState;
	private AsyncOperation loading;
	private Slider loadingSlider;

	void Awake() {
		objectsInQueueList.Clear();
		JsonData data = JsonMapper.ToObject(Resources.Load<TextAsset>("Setup/Actions").text);
		// getActionByID indexes this list by position, so an action's lookup id is its place in
		// the file, whatever its id field holds.
		for(int i = 0; i < data.Count; i++) {
			actions.Add(new Action(data[i]));
		}
	}

	void Start() {
		// Player.isBounce reads this copy for the player rather than the player's own field.
		chanceToBounce = player.chanceToBounce;
		if(currentEnemy == null) {
			if(MusicPlayer.instance != null) {
				MusicPlayer.instance.playTownMusic();
			}
			return;
		}
		for(int i = 0; i < actionButtons.Length; i++) {
			actionButtons[i].initiate(i, this, i);
		}
		foreach(Action action in actions) {
			// Category -1 entries become passive effects on the player before the first turn.
			if(action.category == -1) {
				player.getEffectList().Add(new Effect(action.name, this, player));
			}
		}
		if(MusicPlayer.instance != null) {
			MusicPlayer.instance.playBattle1();
			MusicPlayer.instance.playCrowd();
		}
		// The player always moves first.
		beginTurn(player);
	}

	void Update() {
		float deltaTime = Time.deltaTime;
		if(loading != null && !loading.isDone) {
			loadingSlider.value = loading.progress;
		}
		// The loops run over copies, so callbacks can add to or remove from the lists. An object
		// whose update returns false is dropped.
		foreach(QueueObject queueObject in objectsInQueueList.ToList()) {
			if(!queueObject.update(deltaTime)) {
				objectsInQueueList.Remove(queueObject);
			}
		}
		foreach(Missile missile in Missile.missileList.ToList()) {
			missile.update(deltaTime);
		}
		foreach(PublicBubble bubble in publicBubbles) {
			bubble.update(deltaTime);
		}
		if(lootAnimator != null) {
			lootAnimator.update(deltaTime);
		}
		if(currentEnemy == null) {
			return;
		}
		// The buttons refresh once after stamina, mana, turn, frozen or the effects changed.
		string state = currentStamina + " " + currentMana + " " + (turn == player) + " " + player.frozen + " " + player.getEffectList().Count;
		// For example, "90 100 True False 2" differs from the last frame's string once, and then
		// stays equal, so changeOccurred is true for one frame only.
		bool changeOccurred = state != lastState;
		lastState = state;
		foreach(PointerListener button in actionButtons) {
			button.update(deltaTime, changeOccurred);
		}
	}

	public bool isTurn(Player fighter) {
		// False for everyone once the battle is over.
		return !battleOver && turn == fighter;
	}

	// Called by a fighter at the end of its move: the other fighter's turn begins.
	public void endTurn(Player fighter) {
		if(battleOver) {
			return;
		}
		// Any fighter other than the player hands the turn to the player.
		beginTurn(fighter == player ? currentEnemy : player);
	}

	private void beginTurn(Player fighter) {
		turn = fighter;
		// Effects count a turn at the start of their owner's turn. The loop runs over a copy, so
		// the list may change during it.
		foreach(Effect effect in fighter.getEffectList().ToList()) {
			effect.addTurn();
		}
		foreach(PointerListener button in actionButtons) {
			if(fighter == player) {
				button.unlock();
			} else {
				button.setLock();
			}
		}
		if(fighter != player) {
			// The enemy acts one second after its turn begins, through the queue.
			objectsInQueueList.Add(new QueueObject(1f, enemyMove));
		}
	}

	private void enemyMove() {
		if(battleOver) {
			return;
		}
		// A frozen, asleep or stunned enemy skips its move. Otherwise attack ends the turn itself.
		if(currentEnemy.frozen || currentEnemy.asleep || currentEnemy.stunned) {
			endTurn(currentEnemy);
		} else {
			currentEnemy.attack();
		}
	}

	// A fighter's health fell below 1.
	public void endBattle(Player loser) {
		if(battleOver) {
			return;
		}
		battleOver = true;
		// On a win, the second and fourth values passed to the loot scale with the enemy's level:
		// level 2 passes 50 and 100.
		if(loser == currentEnemy) {
			foreach(PublicBubble bubble in publicBubbles) {
				bubble.showCrowdScream();
				bubble.hide();
			}
			lootAnimator.gameObject.SetActive(true);
			lootAnimator.initiate(currentEnemy.name, 25 * currentEnemy.level, crowdBonus, 50 * currentEnemy.level);
		} else {
			// On a loss, the reset flag is stored and the game over menu is shown.
			PlayerPrefs.SetInt(GAME_TO_RESET, 1);
			foreach(PublicBubble bubble in publicBubbles) {
				bubble.showGameOverScream();
			}
			GameObject.FindWithTag("MainCanvas").GetComponent<MenuManager>().ShowMenu(gameOverMenu);
		}
	}

	public void doAction(int id, PointerListener listener) {
		// A tap out of turn plays the error sound and spends nothing.
		if(!isTurn(player)) {
			playError();
			return;
		}
		Action action = getActionByID(id);
		// Costs are taken before the move runs.
		currentStamina -= action.getStaminaCost();
		currentMana -= action.getManaCost();
		// Category 0 calls a basic move, which ends the turn itself. Category 1 fires a pooled
		// missile at the "Opponent" tag. Category 2 puts an effect on the player. Both 1 and 2 end
		// the turn here.
		switch(action.category) {
		case 0:
			switch(action.name) {
			case "attack":
				player.attack();
				break;
			case "shout":
				player.shout();
				break;
			case "block":
				player.block();
				break;
			case "sleep":
				player.sleep();
				break;
			}
			break;
		case 1:
			GameObject missile = ObjectPooler.instantiate(action.name);
			missile.transform.position = player.transform.position;
			missile.SetActive(true);
			missile.GetComponent<Missile>().castMissile(this, "Opponent", action.name, action.damage, 1, action.turns, 1);
			player.say("cast");
			endTurn(player);
			break;
		case 2:
			player.setEffect(action.name, action.turns);
			player.say("self");
			endTurn(player);
			break;
		}
	}

	public Action getActionByID(int id) {
		return actions[id];
	}

	public Player getPlayer() {
		return player;
	}

	public int getLuck() {
		return player.luck;
	}

	public bool getIsFrozen() {
		return player.frozen;
	}

	public GameObject instantiate(GameObject original) {
		return Instantiate(original);
	}

	public void destroy(GameObject target) {
		Destroy(target);
	}

	public Sprite getActionSprite(string actionName) {
		// Loads the whole folder on each call, and gives null when no sprite has that name.
		return Resources.LoadAll<Sprite>("Sprites/Actions").FirstOrDefault(s => s.name == actionName);
	}

	public Sprite getHungerSprite(int id) {
		return Resources.LoadAll<Sprite>("Sprites/Hunger").FirstOrDefault(s => s.name == "hunger_" + id);
	}

	public void addPublicBubble(PublicBubble bubble) {
		publicBubbles.Add(bubble);
		// A bubble's id is its position in the list.
		bubble.setID(publicBubbles.Count - 1);
	}

	public void LoadScene(string sceneName, Slider slider) {
		// Update moves the slider with this operation until it is done.
		loading = SceneManager.LoadSceneAsync(sceneName);
		loadingSlider = slider;
		slider.value = loading.progress;
	}

	public void revertFromStrengthen(int fighter) {
		// 0 means the player, and any other value the enemy. Strength goes back to the value
		// stored in Player.Awake.
		Player target = fighter == 0 ? player : currentEnemy;
		target.strength = target.getBaseStrength();
	}

	public void revertFromBerserk(int fighter) {
		revertFromStrengthen(fighter);
	}

	public static void playMiss() {
		play("Audio/miss");
	}

	public static void playPoint() {
		play("Audio/point");
	}

	public static void playError() {
		play("Audio/error");
	}

	private static void play(string clip) {
		GameObject gameStatus = GameObject.Find("GameStatus");
		// Plays only while a GameStatus object exists and sound is on.
		if(gameStatus != null && Option.soundOn) {
			gameStatus.GetComponent<GameStatus>().audioSource.PlayOneShot(Resources.Load<AudioClip>(clip));
		}
	}
}
