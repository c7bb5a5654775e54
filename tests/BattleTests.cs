/*
 * Exercises the Arena scene by tapping and pressing named buttons and then advancing the stub
 * frame loop with Scenes.run. Each test loads the scene fresh through GameTest's load. Runs of 1.1
 * seconds let the enemy take its turn, and captured log output shows refused actions. The tests
 * cover attacks and turn order, button greying, missiles and their effects, effect lifetimes and
 * the ObjectPooler's reuse rules.
 */
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest {

	[Fact]
	public void movesHitBlockSleepAndWaitForTheTurn () {
		GameStatus game = load ("Arena");
		Player player = game.player, enemy = game.currentEnemy;
		Assert.True (Scenes.tap ("attack"));
		// The player's attack took 10 of the enemy's 100 health.
		Assert.Equal (90, enemy.health);
		Scenes.tap ("shout");
		// Acting during the enemy's turn only logs an error and changes nothing.
		Assert.Contains ("Error: Not your turn yet", log.ToString ());
		Scenes.run (1.1f);
		// Once the enemy's turn has passed, its attack has cost the player 10.
		Assert.Equal (90, player.health);
		Scenes.tap ("block");
		Scenes.run (1.1f);
		// With block up, the enemy's hit costs only 5 (90 to 85), and the block effect has already
		// expired.
		Assert.Equal (85, player.health);
		Assert.DoesNotContain (player.getEffectList (), e => e.effectName == "block");
		game.currentStamina = 20f;
		Scenes.tap ("sleep");
		// Sleep refills stamina from 20 to 100.
		Assert.Equal (100f, game.currentStamina);
		Scenes.run (1.1f);
		Scenes.tap ("shout");
		Assert.Equal (10, game.crowdBonus);
		// Shouting raises the crowd bonus, and some bubble now shows one of the crowd lines.
		Assert.Contains (Object.FindObjectsOfType<TextBubble> (), b => GladiatorStrings.crowdText.Contains (b.text.text));
	}

	/// <summary>
	/// Gives one character per action button, "1" when enabled; for example "111111110" means only
	/// the ninth is greyed.
	/// </summary>
	static string buttons (GameStatus game) {
		return string.Concat (game.actionButtons.Select (b => b.button.enabled ? "1" : "0"));
	}

	[Fact]
	public void actionButtonsActPayAndDescribe () {
		GameStatus game = load ("Arena");
		Scenes.press ("action1", true);
		// Holding action1 for 0.06 seconds is not yet enough to show a description, but 0.12
		// seconds is.
		Scenes.run (0.06f);
		Assert.Empty (Object.FindObjectsOfType<ActionDescription> ());
		Scenes.run (0.06f);
		ActionDescription description = Object.FindObjectsOfType<ActionDescription> ().Single ();
		Assert.Equal ("shout", description.nameText.text);
		Assert.Equal ("action1", description.transform.parent.name);
		Scenes.press ("action1", false);
		// Releasing the press removes the description at once, with no frame run in between.
		Assert.Empty (Object.FindObjectsOfType<ActionDescription> ());
		Assert.True (Scenes.tap ("action1"));
		Assert.Equal (10, game.crowdBonus);
		// The tap shouts: crowd bonus 10 and stamina down from 100 to 95.
		Assert.Equal (95f, game.currentStamina);
	}

	[Fact]
	public void buttonsGreyOutWhenShortFrozenPassiveOrLocked () {
		GameStatus game = load ("Arena");
		Assert.Equal ("111111110", buttons (game));
		game.currentMana = 25f;
		Scenes.run (0.02f);
		// With mana at 25, only the seventh button greys out.
		Assert.Equal ("111111010", buttons (game));
		game.currentStamina = 5f;
		Scenes.run (0.02f);
		// With stamina at 5, only the second, fourth and eighth buttons stay usable.
		Assert.Equal ("010100010", buttons (game));
		game.player.freeze (true);
		Scenes.run (0.02f);
		// Freezing leaves only the fourth button, and unfreezing restores the previous state.
		Assert.Equal ("000100000", buttons (game));
		game.player.freeze (false);
		Scenes.run (0.02f);
		Assert.Equal ("010100010", buttons (game));
		Assert.True (Scenes.tap ("action3"));
		Scenes.run (0.02f);
		// After action3 every button is greyed until the enemy's turn is over.
		Assert.Equal ("000000000", buttons (game));
		game.actionButtons [0].click ();
		// Clicking a greyed button leaves stamina at 100 and plays only the error sound.
		Assert.Equal (100f, game.currentStamina);
		Assert.Equal ("error", game.audioSource.playedClips.Single ().name);
		Scenes.run (1.1f);
		Assert.Equal ("111111110", buttons (game));
	}

	[Fact]
	public void castSpellFliesSplashesHurtsAndMarks () {
		GameStatus game = load ("Arena");
		Player enemy = game.currentEnemy;
		Assert.True (Scenes.tap ("action4"));
		// Action4 launches exactly one missile, which needs between 0.5 and 0.95 seconds to land.
		Missile missile = Missile.missileList.Single ();
		Scenes.run (0.5f);
		Assert.Equal (100, enemy.health);
		Scenes.run (0.45f);
		Assert.Equal (85, enemy.health);
		// The hit costs 15 health and leaves a fireball effect for 3 turns.
		Assert.Equal (3, enemy.getEffectList ().Single (e => e.effectName == "fireball").turns);
		Assert.NotNull (GameObject.Find ("fireballExplosionPrefab"));
		Assert.False (missile.gameObject.activeSelf);
		// On impact the missile is deactivated and removed from missileList.
		Assert.Empty (Missile.missileList);
	}

	[Fact]
	public void bouncedSpellHitsTheCaster () {
		GameStatus game = load ("Arena");
		Player player = game.player, enemy = game.currentEnemy;
		// A bounce chance of 100 makes the spell bounce for certain, so it comes back to the
		// caster.
		enemy.chanceToBounce = 100;
		Scenes.tap ("action4");
		Scenes.run (2f);
		Assert.Equal ("bounce", enemy.audioSource.playedClips [0].name);
		Assert.Equal (100, enemy.health);
		Assert.Equal (75, player.health); // fireball 15, the enemy's attack 10
		Assert.Contains (player.getEffectList (), e => e.effectName == "fireball");
	}

	/// <summary>
	/// Takes a pooled fireball object, places it at the player, activates it and launches it with
	/// the given target, type and damage. It then runs one second of frames so the missile has time
	/// to land.
	/// </summary>
	static Missile cast (GameStatus game, string target, string type, float damage, string effect = null) {
		GameObject go = ObjectPooler.instantiate ("fireball");
		go.transform.position = game.player.transform.position;
		go.SetActive (true);
		Missile missile = go.GetComponent<Missile> ();
		missile.castMissile (game, target, type, damage, 1, 0, 0);
		missile.setPotionEffect (effect);
		Scenes.run (1f);
		return missile;
	}

	[Fact]
	public void thrownPotionBombAndSpearDoTheirOwn () {
		GameStatus game = load ("Arena");
		Player enemy = game.currentEnemy;
		cast (game, "Opponent", "potion", 40, "frostball");
		Assert.True (enemy.frozen);
		Assert.Equal (2, enemy.getEffectList ().Single (e => e.effectName == "frostball").turns);
		// The potion's 40 damage is not dealt: it only freezes the enemy, with a frostball effect
		// of 2 turns.
		Assert.Equal (100, enemy.health);
		Assert.NotNull (GameObject.Find ("throwableExplosionPrefab"));
		Assert.NotNull (GameObject.Find ("frostballExplosionPrefab"));
		cast (game, "Opponent", "bomb", 30);
		Assert.Equal (70, enemy.health);
		Assert.NotNull (GameObject.Find ("bombExplosionPrefab"));
		// The bomb's 30 damage shows as an orange "-30" text.
		Assert.Contains (Object.FindObjectsOfType<Text> (), t => t.text == "-30" && t.color.Equals (new Color (1f, 0.5f, 0f)));
		Missile spear = cast (game, "Opponent", "spear", 20);
		Assert.Equal (50, enemy.health);
		// The spear deals its 20, and its sprite stays a child of the missile.
		Assert.Same (spear.transform, spear.getChildSprite ().parent);
	}

	[Fact]
	public void strayMissileReturnsToThePoolAfterTenSeconds () {
		GameStatus game = load ("Arena");
		// A missile aimed at no one never hits anyone.
		Missile missile = cast (game, "Nobody", "fireball", 15);
		Scenes.run (8.8f);
		Assert.Contains (missile, Missile.missileList);
		// It is still listed 9.8 seconds after launch (1 plus 8.8) but is gone by 10.1.
		Scenes.run (0.3f);
		Assert.False (missile.gameObject.activeSelf);
		Assert.Empty (Missile.missileList);
		Assert.Equal (100, game.currentEnemy.health);
		missile.stickTo (game.player.transform);
		ObjectPooler.Destroy (missile.gameObject);
		// Even after being stuck to the player and handed back, the same object is reused by the
		// next cast.
		Assert.Same (missile, cast (game, "Nobody", "fireball", 15));
		// After the helper's one second of flight, x is 10 units from the player's, compared after
		// rounding to whole units.
		Assert.Equal (game.player.transform.position.x + 10f, missile.transform.position.x, 0);
	}

	[Fact]
	public void timedEffectShowsCountsDownAndEnds () {
		GameStatus game = load ("Arena");
		Player player = game.player;
		Scenes.tap ("action7");
		// Action7 raises strength from 10 to 15 and adds its icon as the panel's second child.
		Assert.Equal (15, player.strength);
		Effect effect = player.getEffectList ().Single (e => e.effectName == "strenghten");
		Assert.Equal ("strenghten", player.effectPanel.GetChild (1).GetComponent<Image> ().sprite.name);
		Scenes.run (1.1f);
		// One enemy turn takes the effect from 3 turns to 2.
		Assert.Equal (2, effect.turns);
		for (int i = 0; i < 2; i++) {
			Scenes.tap ("attack");
			Scenes.run (1.1f);
		}
		// After two more rounds the effect ends, strength returns to 10 and only the first panel
		// child remains.
		Assert.Equal (10, player.strength);
		Assert.Equal (1, player.effectPanel.childCount);
		Assert.DoesNotContain (effect, player.getEffectList ());
	}

	[Fact]
	public void endingEffectsUndoBlockFrostAndShields () {
		GameStatus game = load ("Arena");
		Player player = game.player, enemy = game.currentEnemy;
		foreach (string name in new[] { "frostball", "block", "magicshield", "manaburn" }) {
			player.setEffect (name, 1);
		}
		enemy.setEffect ("magicshield", 2);
		enemy.setEffect ("spike", 1);
		Assert.True (player.frozen && player.blocking && player.manaBurn && enemy.spike);
		// Magicshield sets a bounce chance of 30 for the player, held on the game, and for the
		// enemy.
		Assert.Equal (30, game.chanceToBounce);
		Assert.Equal (30, enemy.chanceToBounce);
		game.endTurn (player);
		Scenes.run (1.1f);
		Assert.Equal (95, player.health);
		Assert.False (player.frozen || player.blocking || player.manaBurn || enemy.spike);
		// Ending the player's turn expires its one-turn effects and the enemy's one-turn spike,
		// and the player's bounce chance drops to 0.
		Assert.Equal (0, game.chanceToBounce);
		Assert.Equal (30, enemy.chanceToBounce);
		game.endTurn (player);
		// The enemy's two-turn shield lasts until the next end of turn.
		Assert.Equal (0, enemy.chanceToBounce);
	}

	[Fact]
	public void cureSparesBlockSleepPassiveAndHunger () {
		GameStatus game = load ("Arena");
		Player player = game.player;
		Effect hunger = new Effect ("hunger", 0, game, player);
		player.getEffectList ().Add (hunger);
		// Adding the hunger effect straight to the list still gives it an icon, named hunger_0.
		Assert.Equal ("hunger_0", player.effectPanel.GetChild (1).GetComponent<Image> ().sprite.name);
		foreach (string name in new[] { "fireball", "block", "sleep" }) {
			player.setEffect (name, 3);
		}
		player.setEffect ("cure", 0);
		// Cure removes fireball but spares spike, hunger, block and sleep; the join lists each
		// effect by name.
		Assert.Equal ("spike hunger block sleep", string.Join (" ", player.getEffectList ()));
		Assert.Equal (4, player.effectPanel.childCount);
		foreach (Effect effect in player.getEffectList ().ToList ()) {
			effect.removeEffect ();
		}
		// removeEffect ends block and sleep but leaves spike and hunger, which only removeHunger
		// takes away.
		Assert.Equal ("spike hunger", string.Join (" ", player.getEffectList ()));
		Assert.True (player.spike);
		hunger.removeHunger ();
		Assert.Equal ("spike", string.Join (" ", player.getEffectList ()));
	}

	[Fact]
	public void poolHandsOutLoadedObjectsByName () {
		load ("Arena");
		Transform pooler = GameObject.Find ("ObjectPooler").transform;
		Assert.Equal (23, pooler.childCount); // 2 spells, 5 explosions, 8 effects twice
		GameObject fireball = ObjectPooler.instantiate ("fireball");
		Assert.NotNull (fireball.GetComponent<Missile> ());
		// Pooled objects are handed out inactive, so the caller has to activate them.
		Assert.False (fireball.activeSelf);
		Assert.NotNull (ObjectPooler.instantiate ("deadExplosionPrefab").GetComponent<QuickAnimation> ());
		GameObject cbt = ObjectPooler.getPrefab ("CBT");
		Assert.Same (pooler, cbt.transform.parent);
		Assert.False (cbt.activeSelf);
		cbt.transform.SetParent (null);
		cbt.SetActive (true);
		ObjectPooler.Destroy (cbt);
		// Destroying through the pool does not destroy the object: it goes back under the pooler,
		// inactive.
		Assert.Same (pooler, cbt.transform.parent);
		Assert.False (cbt.activeSelf);
	}

	[Fact]
	public void poolReusesLeastRecentThenBusyAndRefusesUnknown () {
		load ("Arena");
		Transform pooler = GameObject.Find ("ObjectPooler").transform;
		GameObject a = ObjectPooler.instantiate ("sleepEffectPrefab"), b = ObjectPooler.instantiate ("sleepEffectPrefab");
		Assert.NotSame (a, b);
		// Two requests give two distinct objects, and a third reuses the earliest one handed out.
		Assert.Same (a, ObjectPooler.instantiate ("sleepEffectPrefab"));
		GameObject fireball = ObjectPooler.instantiate ("fireball");
		fireball.SetActive (true);
		Assert.Same (fireball, ObjectPooler.instantiate ("fireball"));
		// When every copy is active, the pool takes one back, deactivates it and logs that it was
		// in use.
		Assert.False (fireball.activeSelf);
		Assert.Contains ("Object: fireball already in use.", log.ToString ());
		Assert.Null (ObjectPooler.instantiate ("nothing"));
		// Unknown names give null and are logged.
		Assert.Contains ("Object: nothing NOT found!!!", log.ToString ());
		GameObject dust = ObjectPooler.getPrefab ("dust"), bubble = ObjectPooler.getPrefab ("textBubble");
		// The "(Clone)" suffix shows the pooled object is an Instantiate copy of its prefab.
		Assert.Equal ("Dust(Clone)", dust.name);
		Assert.NotNull (bubble.GetComponent<TextBubble> ());
		Assert.All (new[] { dust, bubble }, go => Assert.True (!go.activeSelf && go.transform.parent == pooler));
	}
}
