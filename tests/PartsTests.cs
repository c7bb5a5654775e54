/*
 * Drives whole scenes through the GameTest harness to check music, crowd bubbles, purchases,
 * generated texts, town panels, arena effects and opponent setup. Each test loads a scene with
 * load, acts through Scenes.tap and Scenes.run, and then reads scene objects, PlayerPrefs and the
 * logged output. Values written to PlayerPrefs before a load shape what the next load builds, so
 * the order of writes and loads inside a test matters.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class PartsTests : GameTest {

	/// <summary>
	/// Looks the player up by name on every call, so a test can fetch it again after a reload, as
	/// musicFollowsScenesAndOptions does.
	/// </summary>
	static MusicPlayer music () {
		return Scenes.find<MusicPlayer> ("MusicPlayer");
	}

	/// <summary>
	/// Scans only the fighter's direct children for the explosion clone; Single throws when there
	/// are none or several, so this also checks that a death spawns exactly one.
	/// </summary>
	static GameObject explosion (Player fighter) {
		return Enumerable.Range (0, fighter.transform.childCount).Select (i => fighter.transform.GetChild (i).gameObject).Single (g => g.name == "deadExplosionPrefab(Clone)");
	}

	[Fact]
	public void musicFollowsScenesAndOptions () {
		load ("Gladiators");
		// The town scene plays its own track with the crowd sound off.
		Assert.Equal ("Town", music ().currentMusic.clip.name);
		Assert.False (music ().crowd.enabled);
		load ("Arena");
		MusicPlayer player = music ();
		Assert.Equal ("MusicGladiators", player.currentMusic.clip.name);
		Assert.True (player.crowd.enabled);
		// The two battle calls switch to the boss tracks, and the menu track also silences the
		// crowd.
		player.playBattle2 ();
		Assert.Equal ("MusicBoss0", player.currentMusic.clip.name);
		player.playBattle3 ();
		Assert.Equal ("MusicBoss1", player.currentMusic.clip.name);
		player.playMenuMusic ();
		Assert.Equal ("IntroMenu-Prologue", player.currentMusic.clip.name);
		Assert.False (player.crowd.enabled);
		// With music and sound turned off in prefs, the next arena load leaves no clip and no
		// crowd.
		PlayerPrefs.SetInt ("musicOn", 0);
		PlayerPrefs.SetInt ("soundOn", 0);
		load ("Arena");
		player = music ();
		Assert.Null (player.currentMusic.clip);
		Assert.False (player.crowd.enabled);
	}

	[Fact]
	public void crowdScreamsAtGameOverAndBubblesPopUpThenHide () {
		GameStatus game = load ("Arena");
		// Each PublicBubble holds its five TextBubbles as its first children, so 15 in all means
		// three such groups.
		TextBubble[] crowd = Object.FindObjectsOfType<PublicBubble> ().SelectMany (p => Enumerable.Range (0, 5).Select (i => p.transform.GetChild (i).GetComponent<TextBubble> ())).ToArray ();
		Assert.Equal (15, crowd.Length);
		// Low player health lets the tapped attack lead to game over, which sets the crowd
		// shouting.
		game.player.health = 5;
		Scenes.tap ("attack");
		Scenes.run (1.05f);
		Assert.All (crowd, b => Assert.Contains (b.text.text, GladiatorStrings.crowdText));
		// Crowd bubbles stay up until some point between 3.65 and 3.85 seconds after the tap.
		Scenes.run (2.6f);
		Assert.All (crowd, b => Assert.True (b.isActive ()));
		Scenes.run (0.2f);
		Assert.All (crowd, b => Assert.False (b.isActive ()));
		TextBubble shown = null;
		// Polls frame by frame, for at most 1500 frames, for the next bubble to appear, which must
		// show a public line rather than a crowd line.
		for (int i = 0; i < 1500 && shown == null; i++) {
			Scenes.run (Scenes.FRAME);
			shown = crowd.FirstOrDefault (b => b.isActive ());
		}
		Assert.Contains (shown.text.text, GladiatorStrings.publicText);
		// A public bubble hides after more than 2.7 but no more than 2.8 seconds.
		Scenes.run (2.7f);
		Assert.True (shown.isActive ());
		Scenes.run (0.1f);
		Assert.False (shown.isActive ());
	}

	[Fact]
	public void purchasesFailUnpaidRecordPaidAndRestore () {
		GameStatus game = load ("Gladiators");
		PurchaseIndicatorScreen screen = Object.FindObjectsOfType<PurchaseIndicatorScreen> () [0];
		// Before paymentsAccepted is set, a purchase fails: the error screen and error sound
		// appear, and no pref is written.
		Assert.True (Scenes.tap ("donate0"));
		Assert.True (screen.ErrorScreen.activeSelf);
		Assert.False (screen.PurchaseScreen.activeSelf);
		Assert.Contains (game.audioSource.playedClips, c => c.name == "error");
		Assert.True (Scenes.tap ("errorOk"));
		Assert.False (screen.ErrorScreen.activeSelf);
		Assert.False (PlayerPrefs.HasKey ("adsRemoved") || PlayerPrefs.HasKey ("donation0"));
		// Once payments are accepted, the purchase screen shows briefly and closes within 0.3
		// seconds, and each product writes its own pref.
		UnityPurchasing.paymentsAccepted = true;
		Scenes.tap ("removeAds");
		Assert.True (screen.PurchaseScreen.activeSelf);
		Scenes.run (0.3f);
		Assert.False (screen.PurchaseScreen.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("adsRemoved"));
		Scenes.tap ("donate1");
		Assert.Equal (1, PlayerPrefs.GetInt ("donation1"));
		Assert.False (screen.ErrorScreen.activeSelf);
		// After prefs are wiped, initializing purchasing again restores the paid donation and a
		// receipt from the store, and the option panel's debug text reports them.
		PlayerPrefs.DeleteAll ();
		Option option = Scenes.find<Option> ("Option");
		UnityPurchasing.Initialize (Scenes.find<Purchaser> ("Store"), ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ()));
		Assert.Equal (1, PlayerPrefs.GetInt ("donation1"));
		Assert.StartsWith ("transaction", PlayerPrefs.GetString ("receipt"));
		Assert.Matches ("adsRemoved: 1 donations: .1. receipt: transaction", option.debugText.text);
		// Restore is not supported in tests; only a log line records the attempt.
		Scenes.tap ("restore");
		Assert.Contains ("Not supported on this platform", log.ToString ());
	}

	[Fact]
	public void textsFollowKeywordsNameAndClass () {
		GameStatus game = load ("Arena");
		Scenes.tap ("sleep");
		// The sleep action's bubble is the only non-battle TextBubble, and it shows Zzz.
		Assert.Equal ("Zzz", Object.FindObjectsOfType<TextBubble> ().Single (b => !b.isBattle).text.text);
		string[] keys = { "attack", "cast", "self", "charge", "sleep", "block" };
		// Drawing 60 lines per keyword and keeping the distinct ones gives 26 lines in total, none
		// shared between keywords and none equal to a keyword.
		string[] lines = keys.SelectMany (k => Enumerable.Range (0, 60).Select (i => DialogGenerator.getDialog (k)).Distinct ()).ToArray ();
		Assert.Equal (26, lines.Distinct ().Count ());
		Assert.Equal (26, lines.Length);
		Assert.Empty (lines.Intersect (keys));
		// Keys that match no keyword, including the capitalized one and the empty one, come back
		// unchanged.
		Assert.Equal ("Attack", DialogGenerator.getDialog ("Attack"));
		Assert.Equal ("", DialogGenerator.getDialog (""));
		// The first getName stores the name in prefs, and later calls return the same name.
		string name = GladiatorNamer.getName ();
		Assert.Equal (name, PlayerPrefs.GetString ("gladiatorName"));
		Assert.Equal (name, GladiatorNamer.getName ());
		Assert.StartsWith (name + " ", GladiatorNamer.getFullName ());
		Assert.Equal (GladiatorNamer.getFullName (), GladiatorNamer.getFullName ());
		// The intro year must fall between 31 and 65 BC, and the text uses the saved name and, by
		// default, the warrior class.
		Assert.Matches ("^- (3[1-9]|[45][0-9]|6[0-5]) BC -[\\s\\S]*by the name of " + name + " begins his journey as an apprentice warrior\\.", GladiatorStrings.getIntroText ());
		PlayerPrefs.SetString ("gladiatorClass", "mage");
		Assert.Contains ("apprentice mage.", GladiatorStrings.getIntroText ());
		// The translator hands out the very same arrays as GladiatorStrings.
		Assert.Same (GladiatorStrings.tip, game.translator.getGladiatorStringArray ("quote"));
		Assert.Same (GladiatorStrings.publicText, game.translator.getGladiatorStringArray ("public"));
		Assert.Same (GladiatorStrings.crowdText, game.translator.getGladiatorStringArray ("crowd"));
	}

	[Fact]
	public void townPanelHidesShopButtonsAndFinishedGameRoams () {
		// Putting item 0 in the first inventory slot gives the town an item0 to tap, and the
		// German language pref turns the battle label into Kampf.
		PlayerPrefs.SetInt ("inventory0", 0);
		PlayerPrefs.SetString ("language", "de");
		load ("Gladiators");
		GameObject shop = GameObject.Find ("ShopButtons");
		Assert.Equal ("Kampf", Scenes.find<Text> ("battleLabel").text);
		Assert.Null (GameObject.Find ("roam"));
		Assert.True (Scenes.tap ("item0"));
		Assert.False (shop.activeSelf);
		Assert.NotNull (GameObject.Find ("itemTitle"));
		Assert.Null (GameObject.Find ("englishOnly"));
		Assert.True (Scenes.tap ("close"));
		Assert.True (shop.activeSelf);
		// Once the game is finished, the town offers roam in place of battle and shows no lanista
		// figure.
		PlayerPrefs.SetInt ("gameFinished", 1);
		load ("Gladiators");
		Assert.NotNull (GameObject.Find ("roam"));
		Assert.Null (GameObject.Find ("battle"));
		Assert.Null (GameObject.Find ("lanistaFigure"));
	}

	[Fact]
	public void arenaButtonAnimationsAndDeathExplosions () {
		GameStatus game = load ("Arena");
		Player enemy = game.currentEnemy;
		// Attaching MyButton to the enemy and pointing it at the attack button lets click drive an
		// attack, which leaves the enemy with 90 health.
		MyButton button = enemy.gameObject.AddComponent<MyButton> ();
		button.button = Scenes.find<Button> ("attack");
		button.click ();
		Assert.Equal (90, enemy.health);
		Text cbt = Object.FindObjectsOfType<Text> ().Single (t => t.name == "CBT(Clone)");
		Transform pool = GameObject.Find ("ObjectPooler").transform;
		// A pooled fireball explosion parented to the enemy switches off and returns under
		// ObjectPooler within 0.6 seconds; the combat text clone does the same within 1.1 seconds,
		// with its text cleared.
		GameObject fire = ObjectPooler.instantiate ("fireballExplosionPrefab");
		fire.transform.SetParent (enemy.transform);
		fire.SetActive (true);
		Scenes.run (0.6f);
		Assert.False (fire.activeSelf);
		Assert.Same (pool, fire.transform.parent);
		Scenes.run (0.5f);
		Assert.Equal ("", cbt.text);
		Assert.False (cbt.gameObject.activeSelf);
		Assert.Same (pool, cbt.transform.parent);
		enemy.health = 5;
		Scenes.tap ("attack");
		// The enemy's death explosion is mirrored on x and sits at the enemy's x, while the
		// player's keeps a scale of 1.
		Assert.Equal (-1f, explosion (enemy).transform.localScale.x);
		Assert.Equal (enemy.transform.position.x, explosion (enemy).transform.position.x);
		game = load ("Arena");
		game.player.health = 5;
		Scenes.tap ("attack");
		Scenes.run (1.05f);
		Assert.Equal (1f, explosion (game.player).transform.localScale.x);
	}

	[Fact]
	public void opponentStartsWithFullHealthAndThreePointsALevel () {
		Opponent opponent = new GameObject ("opponent").AddComponent<Opponent> ();
		// The level is set before the first frame runs, so the opponent starts with 100 health and
		// 15 private points to allocate, three per level.
		opponent.level = 5;
		Scenes.run (Scenes.FRAME);
		Assert.Equal (100, opponent.health);
		Assert.Equal (15, typeof (Opponent).GetField ("pointsToAllocate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (opponent));
	}
}
