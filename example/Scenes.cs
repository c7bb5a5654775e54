// The example host plays the engine's part: it builds the game's two scenes (the engine's scene
// files are not here), registers the prefabs the scripts load, runs frames and taps buttons.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes {

	/// <summary>
	/// Length of one simulated frame in seconds. run steps by it, so run(0.1f) drives five frames,
	/// or six if the float sum lands just short of 0.1.
	/// </summary>
	public const float FRAME = 0.02f;
	/// <summary>
	/// Guards setUp so the prefabs are registered and the sceneLoaded handler is attached only
	/// once. A second handler would build every scene twice.
	/// </summary>
	static bool isSetUp;
	/// <summary>
	/// Top-level objects made since the last activate. They are created inactive and wait here
	/// until activate wakes them together.
	/// </summary>
	static List<GameObject> roots = new List<GameObject> ();
	/// <summary>
	/// Kept from registerPrefabs so fighters and action buttons built later for a scene can point
	/// at these prefabs.
	/// </summary>
	static GameObject effectIcon, actionDescription;

	/// <summary>Registers the prefabs once and builds each scene when the engine loads it.</summary>
	public static void setUp () {
		// Repeated load calls reach this point and leave without registering again.
		if (isSetUp) {
			return;
		}
		isSetUp = true;
		registerPrefabs ();
		// The handler builds by scene name, so every scene loaded from now on gets a fresh set of
		// objects, reloads included.
		SceneManager.sceneLoaded += (scene, mode) => build (scene.name);
	}

	/// <summary>Loads a scene as the engine would (on the next frame), and runs its first frame.</summary>
	public static void load (string sceneName) {
		// setUp comes first so the sceneLoaded handler is attached before this load fires.
		setUp ();
		SceneManager.LoadScene (sceneName);
		// One frame lets the deferred load happen and the next runs the new scene.
		run (2 * FRAME);
	}

	public static void run (float seconds) {
		// Each pass hands Engine.Frame a fixed FRAME step. Zero or negative seconds run no frame.
		for (float t = 0f; t < seconds; t += FRAME) {
			Engine.Frame (FRAME);
		}
	}

	/// <summary>Taps the button of that name; false when there is none or it does not react.</summary>
	public static bool tap (string name) {
		// A missing object, a missing Button or an inactive one all give false, so a caller can
		// tell whether a control is currently shown.
		GameObject go = GameObject.Find (name);
		Button button = go == null ? null : go.GetComponent<Button> ();
		if (button == null || !button.IsActive ()) {
			return false;
		}
		// Calls the click listeners directly, without any pointer events.
		button.onClick.Invoke ();
		return true;
	}

	/// <summary>Presses a button (down) or lets it go (up), as a finger on the screen would; false when none can be held.</summary>
	public static bool press (string name, bool down) {
		GameObject go = GameObject.Find (name);
		// Only the down handler is checked here. Releasing needs the same object to carry an
		// IPointerUpHandler too.
		IPointerDownHandler handler = go == null ? null : go.GetComponent<IPointerDownHandler> ();
		if (handler == null) {
			return false;
		}
		if (down) {
			// Handlers get a fresh event with no position set.
			handler.OnPointerDown (new PointerEventData ());
		} else {
			go.GetComponent<IPointerUpHandler> ().OnPointerUp (new PointerEventData ());
		}
		return true;
	}

	/// <summary>
	/// The object must exist, since the result of Find is used without a null check.
	/// </summary>
	public static T find<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}

	// Sets a field as the engine's scene file would, private [SerializeField] ones too.
	static void set (object target, string field, object value) {
		// Instance, Public and NonPublic together reach private fields declared on the target's
		// own type. The name must match a field exactly, because GetField's result is used
		// directly.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue (target, value);
	}

	/// <summary>
	/// Children follow their parent's active state. Roots start inactive and are listed in roots,
	/// so their components wake only when activate runs and not one by one mid-build. Only x is
	/// set, which places the fighters left and right.
	/// </summary>
	static GameObject make (string name, Transform parent = null, float x = 0f) {
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.SetParent (parent);
		} else {
			go.SetActive (false);
			roots.Add (go);
		}
		go.transform.localPosition = new Vector3 (x, 0f, 0f);
		return go;
	}

	/// <summary>
	/// Adds a Text child showing value, empty by default.
	/// </summary>
	static Text text (string name, Transform parent, string value = "") {
		Text t = make (name, parent).AddComponent<Text> ();
		t.text = value;
		return t;
	}

	/// <summary>
	/// The label capitalises the first letter: "attack" gets a child "attackLabel" reading
	/// "Attack". name must be non-empty, because name[0] is read.
	/// </summary>
	static Button button (string name, Transform parent, UnityEngine.Events.UnityAction onClick) {
		GameObject go = make (name, parent);
		Button b = go.AddComponent<Button> ();
		b.onClick.AddListener (onClick);
		text (name + "Label", go.transform, char.ToUpper (name [0]) + name.Substring (1)).gameObject.AddComponent<QuickTranslator> ();
		return b;
	}

	/// <summary>
	/// Gives the object an Animator with one state, passing the length, event name, default flag
	/// and behaviours to AddState.
	/// </summary>
	static Animator animator (GameObject go, string state, float length, string animationEvent, bool isDefault, params StateMachineBehaviour[] behaviours) {
		Animator a = go.AddComponent<Animator> ();
		a.AddState (state, length, animationEvent, isDefault, behaviours);
		return a;
	}

	// Wakes what was built, as the engine wakes a scene once it is all read: the hidden objects
	// stay inactive, the other roots become active with their children.
	static void activate (params GameObject[] hidden) {
		// Hidden objects are switched off first. Some, like the loot texts, are children rather
		// than roots, so they stay off when their parents wake.
		foreach (GameObject go in hidden) {
			go.SetActive (false);
		}
		// The loop runs over a copy, and roots is emptied so the next build starts with an empty
		// list.
		List<GameObject> all = new List<GameObject> (roots);
		roots.Clear ();
		foreach (GameObject go in all) {
			// IndexOf below zero means the root is not in hidden.
			if (System.Array.IndexOf (hidden, go) < 0) {
				go.SetActive (true);
			}
		}
	}

	static GameObject prefab (string path, GameObject go) {
		// Only the prefab just made is pending in roots at this point, so each prefab is active
		// when it is registered.
		activate ();
		Resources.Register (path, go);
		return go;
	}

	/// <summary>
	/// The effect names line up with what Player.setEffect asks ObjectPooler for. For example,
	/// "frostball" is registered as Spells/Effects/frostballEffectPrefab, and
	/// setEffect("frostball") asks for "frostballEffectPrefab".
	/// </summary>
	static void registerPrefabs () {
		foreach (string spell in new string[] { "fireball", "frostball" }) {
			GameObject missile = make (spell);
			make ("sprite", missile.transform).AddComponent<SpriteRenderer> ();
			missile.AddComponent<Collider2D> ().size = new Vector2 (0.5f, 0.5f);
			missile.AddComponent<Missile> ().missileSpeed = 10f;
			prefab ("Spells/Spells/" + spell, missile);
		}
		foreach (string explosion in new string[] { "fireball", "frostball", "throwable", "bomb", "dead" }) {
			GameObject go = make (explosion + "ExplosionPrefab");
			go.AddComponent<QuickAnimation> ();
			// A single default state, "explode", lasting half a second with the event "kill".
			animator (go, "explode", 0.5f, "kill", true);
			prefab ("Spells/Explosions/" + go.name, go);
		}
		foreach (string effect in new string[] { "block", "sleep", "fireball", "frostball", "magicshield", "strenghten", "poisonball", "weaken" }) {
			GameObject go = make (effect + "EffectPrefab");
			go.AddComponent<SplashEffect> ();
			prefab ("Spells/Effects/" + go.name, go);
		}
		GameObject cbt = make ("CBT");
		cbt.AddComponent<Text> ();
		cbt.AddComponent<QuickAnimation> ();
		// Player.applyDamage takes "CBT" from ObjectPooler.getPrefab and writes the damage into
		// this Text.
		animator (cbt, "rise", 1f, "destroyObject", true);
		prefab ("Prefabs/CBT", cbt);
		prefab ("Prefabs/Dust", make ("Dust"));
		GameObject bubble = make ("textBubblePrefab");
		// The bubble's text field points at its own child Text.
		bubble.AddComponent<TextBubble> ().text = text ("bubbleText", bubble.transform);
		prefab ("Prefabs/textBubblePrefab", bubble);
		// Also kept in a field, because buildArena gives it to every PointerListener as
		// descriptionPrefab.
		actionDescription = make ("actionDescription");
		ActionDescription description = actionDescription.AddComponent<ActionDescription> ();
		description.nameText = text ("actionName", actionDescription.transform);
		description.descriptionText = text ("actionText", actionDescription.transform);
		description.costText = text ("actionCost", actionDescription.transform);
		prefab ("Prefabs/actionDescription", actionDescription);
		effectIcon = make ("effectIcon");
		effectIcon.AddComponent<Image> ();
		prefab ("Prefabs/effectIcon", effectIcon);
	}

	/// <summary>
	/// Runs on every scene load. Both scenes get GameStatus, MusicPlayer and a MainCanvas with a
	/// loading screen. Any name other than "Arena" builds the town.
	/// </summary>
	static void build (string sceneName) {
		// Named "GameStatus" because Player.Awake and GameStatus.play find it by that name.
		GameStatus gameStatus = make ("GameStatus").AddComponent<GameStatus> ();
		gameStatus.audioSource = gameStatus.gameObject.AddComponent<AudioSource> ();
		GameObject music = make ("MusicPlayer");
		MusicPlayer musicPlayer = music.AddComponent<MusicPlayer> ();
		musicPlayer.currentMusic = make ("music", music.transform).AddComponent<AudioSource> ();
		musicPlayer.crowd = make ("crowdSound", music.transform).AddComponent<AudioSource> ();
		// The crowd source starts disabled.
		musicPlayer.crowd.enabled = false;
		GameObject canvas = make ("MainCanvas");
		// GameStatus.endBattle finds the MenuManager through this tag.
		canvas.tag = "MainCanvas";
		MenuManager menuManager = canvas.AddComponent<MenuManager> ();
		GameObject loading = make ("LoadingScreen", canvas.transform);
		loading.AddComponent<Menu> ();
		LoadScreen loadScreen = loading.AddComponent<LoadScreen> ();
		loadScreen.gameStatus = gameStatus;
		loadScreen.QuoteObject = make ("Quote", loading.transform);
		loadScreen.quoteText = text ("quoteText", loadScreen.QuoteObject.transform);
		loadScreen.GladiatorSpecsObject = make ("GladiatorSpecs", loading.transform);
		loadScreen.loadingSlider = make ("Slider", loading.transform).AddComponent<Slider> ();
		if (sceneName == "Arena") {
			buildArena (gameStatus, menuManager, loadScreen);
		} else {
			// The town player has no enemy beside it, so GameStatus.Start sees currentEnemy null
			// and only starts the town music.
			gameStatus.player = fighter ("Player", "Player", true, 0f);
			buildTown (gameStatus, loadScreen);
		}
	}

	/// <summary>
	/// The tag decides targeting: missiles cast in doAction aim at "Opponent". The animator sits on
	/// a sprite child. Its "Dead" state carries a Kill behaviour, and toss0 is the state that
	/// Player.toss0 triggers.
	/// </summary>
	static Player fighter (string name, string tag, bool isPlayer, float x) {
		GameObject go = make (name, null, x);
		go.tag = tag;
		go.AddComponent<Collider2D> ().size = new Vector2 (2f, 4f);
		GameObject sprite = make (name + "Sprite", go.transform);
		Player player = go.AddComponent<Player> ();
		player.isPlayer = isPlayer;
		player.audioSource = go.AddComponent<AudioSource> ();
		player.animator = animator (sprite, "Dead", 1f, null, false, new Kill ());
		player.animator.AddState ("toss0", 0.5f);
		player.effectPanel = make (name + "Effects", go.transform).transform;
		player.effectImagePrefab = effectIcon;
		return player;
	}

	static void buildArena (GameStatus gameStatus, MenuManager menuManager, LoadScreen loadScreen) {
		// The player stands at x -5 and Brutus at x 5.
		gameStatus.player = fighter ("Player", "Player", true, -5f);
		gameStatus.currentEnemy = fighter ("Brutus", "Opponent", false, 5f);
		PlayerController controller = gameStatus.player.gameObject.AddComponent<PlayerController> ();
		controller.playerObj = gameStatus.player.gameObject;
		GameObject controls = make ("Controls");
		button ("attack", controls.transform, controller.attack);
		button ("shout", controls.transform, controller.shout);
		button ("block", controls.transform, controller.block);
		button ("sleep", controls.transform, controller.sleep);
		// Nine action buttons. GameStatus.Start passes each its index through initiate.
		gameStatus.actionButtons = new PointerListener[9];
		for (int i = 0; i < 9; i++) {
			PointerListener listener = make ("action" + i, controls.transform).AddComponent<PointerListener> ();
			listener.iconImage = listener.gameObject.AddComponent<Image> ();
			listener.button = listener.gameObject.AddComponent<Button> ();
			// Each listener's own Button calls its click method.
			listener.button.onClick.AddListener (listener.click);
			listener.descriptionPrefab = actionDescription;
			gameStatus.actionButtons [i] = listener;
		}
		for (int i = 0; i < 3; i++) {
			// Three crowd bubbles, each with a Canvas, at distance 0, 1 and 2.
			GameObject crowd = make ("crowd" + i);
			crowd.AddComponent<Canvas> ();
			crowd.AddComponent<PublicBubble> ().distance = i;
		}
		make ("ObjectPooler").AddComponent<ObjectPooler> ();
		GameObject lootPanel = make ("LootPanel", menuManager.transform);
		LootAnimator loot = lootPanel.AddComponent<LootAnimator> ();
		loot.gameStatus = gameStatus;
		loot.nameText = text ("lootName", lootPanel.transform);
		loot.goldBonusText = text ("lootGold", lootPanel.transform);
		loot.crowdBonusText = text ("lootCrowd", lootPanel.transform);
		loot.expText = text ("lootExp", lootPanel.transform);
		loot.itemsToShow = new GameObject[] { text ("lootItem", lootPanel.transform, "Gladius").gameObject };
		gameStatus.lootAnimator = loot;
		// The helper's empty listener stays in place, and animateNext is added on top, so a tap
		// advances the loot animation.
		LootText lootText = button ("loot", lootPanel.transform, () => { }).gameObject.AddComponent<LootText> ();
		lootText.lootAnimator = loot;
		lootText.GetComponent<Button> ().onClick.AddListener (lootText.animateNext);
		// Shows the loading screen and loads "Gladiators". build treats that name like any other
		// non-Arena name and builds the town.
		button ("continue", lootPanel.transform, () => {
			menuManager.ShowMenu (loadScreen.GetComponent<Menu> ());
			loadScreen.setScene ("Gladiators");
			loadScreen.loadScene ();
		});
		GameObject gameOver = make ("GameOverMenu", menuManager.transform);
		gameStatus.gameOverMenu = gameOver.AddComponent<Menu> ();
		button ("gameOver", gameOver.transform, loadScreen.gameOverButtonClicked);
		// The loot panel, the game over menu, the loading screen and the loot texts start hidden.
		// endBattle later activates the loot animator or shows the game over menu.
		activate (lootPanel, gameOver, loadScreen.gameObject, loot.nameText.gameObject, loot.goldBonusText.gameObject,
			loot.crowdBonusText.gameObject, loot.expText.gameObject, loot.itemsToShow [0]);
	}

	static void buildTown (GameStatus gameStatus, LoadScreen loadScreen) {
		// Set before the battle button is wired, so tapping "battle" loads the Arena.
		loadScreen.sceneToLoad = "Arena";
		GameObject lanistaObject = make ("Lanista");
		Lanista lanista = lanistaObject.AddComponent<Lanista> ();
		lanista.lanista = make ("lanistaFigure", lanistaObject.transform);
		lanista.battleButton = button ("battle", lanistaObject.transform, loadScreen.loadScene).gameObject;
		// Roam has only an empty listener and is added to the hidden list at the end.
		lanista.roamButton = button ("roam", lanistaObject.transform, () => { }).gameObject;
		make ("ItemDatabase").AddComponent<ItemDatabase> ();
		GameObject finderObject = make ("MenuFinder");
		MenuFinder finder = finderObject.AddComponent<MenuFinder> ();
		Inventory inventory = make ("Inventory").AddComponent<Inventory> ();
		inventory.gameStatus = gameStatus;
		inventory.menuFinder = finder;
		// Finder and inventory reference each other.
		finder.inv = inventory;
		finder.InventorySlotPanel = make ("Slots", finderObject.transform).transform;
		// Slot ids 0 to 3 match the PlayerPrefs keys "inventory0" to "inventory3" that
		// Inventory.Start reads.
		for (int i = 0; i < 4; i++) {
			make ("slot" + i, finder.InventorySlotPanel).AddComponent<ItemSlot> ().id = i;
		}
		finder.EquipmentPanel = make ("Equipment", finderObject.transform).transform;
		GameObject shopButtons = make ("ShopButtons", finderObject.transform);
		button ("inventory", shopButtons.transform, finder.setInventory);
		button ("shop", shopButtons.transform, finder.setShopSelling);
		button ("magicshop", shopButtons.transform, finder.setMagicShopSelling);
		GameObject panel = make ("Description", finderObject.transform);
		finder.descriptionPanel = panel;
		finder.itemTitle = text ("itemTitle", panel.transform).transform;
		finder.itemDescription = text ("itemDescription", panel.transform).transform;
		finder.itemDescriptionSlot = make ("itemDescriptionSlot", panel.transform).transform;
		button ("close", panel.transform, finder.closeItemDescription);
		QuickHideShow hideShow = panel.AddComponent<QuickHideShow> ();
		// These QuickHideShow fields are set through reflection, as a scene file would.
		set (hideShow, "objectsToHideOrShow", new GameObject[] { shopButtons });
		set (hideShow, "languageToHide", new GameObject[] { text ("englishOnly", panel.transform, "Rate us!").gameObject });
		set (hideShow, "showEn", true);
		List<GameObject> hidden = new List<GameObject> { panel };
		// Ten button panels. "Equip", for example, yields panelEquip with the children "equip" and
		// "identify", assigned to the finder's buttonPanelEquip field. All of them start hidden.
		foreach (string name in new string[] { "Equip", "Unequip", "Throwable", "Potion", "Food", "Scroll", "Book", "Nothing", "Sell", "Buy" }) {
			GameObject buttonPanel = make ("panel" + name, panel.transform);
			make (name.ToLower (), buttonPanel.transform);
			make ("identify", buttonPanel.transform);
			set (finder, "buttonPanel" + name, buttonPanel.transform);
			hidden.Add (buttonPanel);
		}
		GameObject optionObject = make ("Option");
		Option option = optionObject.AddComponent<Option> ();
		option.debugText = text ("optionDebug", optionObject.transform);
		// Three thank-you texts, hidden until Option.purchaseDonation shows one by index.
		option.donationThanks = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			option.donationThanks [i] = text ("thanks" + i, optionObject.transform, "Thank you!").gameObject;
			hidden.Add (option.donationThanks [i]);
		}
		GameObject store = make ("Store");
		PurchaseIndicatorScreen indicator = make ("PurchaseIndicator", store.transform).AddComponent<PurchaseIndicatorScreen> ();
		indicator.PurchaseScreen = make ("PurchaseScreen", indicator.transform);
		text ("purchaseText", indicator.PurchaseScreen.transform, "Purchasing...");
		indicator.PurchaseScreen.AddComponent<QuickAnimation> ();
		// The "hide" state is not the default one.
		indicator.PurchaseScreenAnimator = animator (indicator.PurchaseScreen, "hide", 0.25f, "hide", false);
		indicator.ErrorScreen = make ("ErrorScreen", indicator.transform);
		text ("errorText", indicator.ErrorScreen.transform, "Purchase failed");
		button ("errorOk", indicator.ErrorScreen.transform, indicator.hideErrorScreen);
		Purchaser purchaser = store.AddComponent<Purchaser> ();
		purchaser.option = option;
		set (purchaser, "dimScreenIndicator", indicator);
		for (int i = 0; i < 3; i++) {
			// The copy gives each listener its own id. A capture of i itself would be shared by
			// all three lambdas and read 3 after the loop.
			int id = i;
			button ("donate" + i, store.transform, () => purchaser.BuyConsumable (id));
		}
		button ("removeAds", store.transform, purchaser.BuyNonConsumable);
		button ("restore", store.transform, purchaser.RestorePurchases);
		hidden.Add (lanista.roamButton);
		activate (hidden.ToArray ());
	}
}
