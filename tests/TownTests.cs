/*
 * Checks the town's item catalogue, inventory panels, loot animation and scene loading by driving
 * loaded scenes through the GameTest harness. ItemDatabase is found by name again after each load.
 * The effects of items 30 to 32, 40 and 41 are rolled once and kept across reloads; they are
 * rolled again only after resetDataBase or a game over. Values written to PlayerPrefs before a
 * load set up the inventory, the saved potion effects and the language.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TownTests : GameTest {

	/// <summary>
	/// Fetched by name on every call, so it always reflects the database of the latest load.
	/// </summary>
	static ItemDatabase database () {
		return Scenes.find<ItemDatabase> ("ItemDatabase");
	}

	/// <summary>
	/// Maps item IDs to their effect names in the given order, so rolls can be compared between
	/// loads.
	/// </summary>
	static string[] effects (params int[] ids) {
		return ids.Select (id => database ().FetchItemByID (id).getEffectName ()).ToArray ();
	}

	[Fact]
	public void catalogueRollsKeepsAndRerollsEffects () {
		load ("Gladiators");
		ItemDatabase db = database ();
		Assert.Equal ("Short Sword", db.FetchItemByID (0).name);
		Assert.Equal ("helmet", db.FetchItemBySpriteID (3).type);
		Assert.Null (db.FetchItemByID (99));
		Assert.Null (db.FetchItemBySpriteID (99));
		// Items 30 to 32 get three distinct effects, items 40 and 41 get two different ones, and
		// all five have a nonzero cost.
		string[] first = effects (30, 31, 32, 40, 41);
		Assert.Equal (3, first.Take (3).Distinct ().Count ());
		Assert.NotEqual (first [3], first [4]);
		Assert.All (new[] { 30, 31, 32, 40, 41 }, id => Assert.NotEqual (0, db.FetchItemByID (id).cost));
		// A plain reload keeps the rolled effects.
		load ("Gladiators");
		Assert.Equal (first, effects (30, 31, 32, 40, 41));
		bool rerolled = false;
		// After each resetDataBase, the roll under a new seed must still meet the distinctness
		// rules, and at least one of the seeds 2 to 21 must give a roll that differs from the
		// first.
		for (int seed = 2; seed < 22; seed++) {
			ItemDatabase.resetDataBase ();
			UnityEngine.Random.InitState (seed);
			load ("Gladiators");
			string[] now = effects (30, 31, 32, 40, 41);
			Assert.Equal (3, now.Take (3).Distinct ().Count ());
			Assert.NotEqual (now [3], now [4]);
			rerolled |= !now.SequenceEqual (first);
		}
		Assert.True (rerolled);
	}

	[Fact]
	public void discoveryIsSavedAndTextsFollowLanguage () {
		load ("Gladiators");
		Item potion = database ().FetchItemByID (30);
		// Discovery survives a reload, and Item.discover marks the same record in the database.
		database ().discoverItem (potion.itemIndex);
		load ("Gladiators");
		Assert.True (database ().isItemDiscovered (potion.itemIndex));
		Item sword = database ().FetchItemByID (0);
		sword.discover ();
		Assert.True (database ().isItemDiscovered (sword.itemIndex));
		// Title and description follow the language pref at the time of the call, and an
		// unsupported language makes the lookup throw.
		PlayerPrefs.SetString ("language", "de");
		Assert.Equal ("Kurzschwert", sword.getTitle ());
		Assert.Equal ("Ein einfaches Eisenschwert.", sword.getDescription ());
		PlayerPrefs.SetString ("language", "fr");
		Assert.ThrowsAny<Exception> (() => sword.getTitle ());
	}

	[Fact]
	public void inventoryOpensPanelsAndShopsHideItems () {
		// Inventory prefs put items 0, 30 and 23 into slots 0 to 2, which appear as item0 to
		// item2.
		PlayerPrefs.SetInt ("inventory0", 0);
		PlayerPrefs.SetInt ("inventory1", 30);
		PlayerPrefs.SetInt ("inventory2", 23);
		GameStatus game = load ("Gladiators");
		MenuFinder finder = Scenes.find<MenuFinder> ("MenuFinder");
		GameObject[] items = { GameObject.Find ("item0"), GameObject.Find ("item1"), GameObject.Find ("item2") };
		// The second child of the potion panel is hidden for item 23 and shown for potion 30.
		Transform identify = finder.buttonPanelPotion.GetChild (1);
		Assert.True (Scenes.tap ("item0"));
		Assert.Equal ("Short Sword", finder.itemTitle.GetComponent<Text> ().text);
		Assert.Equal (1, finder.itemDescriptionSlot.childCount);
		Assert.True (finder.buttonPanelEquip.gameObject.activeSelf);
		Scenes.tap ("close");
		Assert.False (finder.descriptionPanel.activeSelf);
		Assert.False (finder.buttonPanelEquip.gameObject.activeSelf);
		// Closing clears the description slot and hides the panels.
		Assert.Equal (0, finder.itemDescriptionSlot.childCount);
		Scenes.tap ("item2");
		Assert.False (identify.gameObject.activeSelf);
		Scenes.tap ("close");
		Scenes.tap ("item1");
		Assert.True (finder.buttonPanelPotion.gameObject.activeSelf);
		Assert.True (identify.gameObject.activeSelf);
		Scenes.tap ("close");
		// Setting the slot's location to 2 makes its item open the buy panel.
		Scenes.find<ItemSlot> ("slot0").location = 2;
		Scenes.tap ("item0");
		Assert.True (finder.buttonPanelBuy.gameObject.activeSelf);
		Scenes.tap ("close");
		// The shop shows items 0 and 23 with a sell panel, the magic shop shows only potion 30,
		// and the inventory shows all three.
		Scenes.tap ("shop");
		Assert.Equal (new[] { true, false, true }, items.Select (i => i.activeSelf));
		Scenes.tap ("item0");
		Assert.True (finder.buttonPanelSell.gameObject.activeSelf);
		Scenes.tap ("close");
		Scenes.tap ("magicshop");
		Assert.Equal (new[] { false, true, false }, items.Select (i => i.activeSelf));
		Scenes.tap ("inventory");
		Assert.All (items, i => Assert.True (i.activeSelf));
		Assert.Contains (game.player.audioSource.playedClips, c => c.name == "equip");
	}

	[Fact]
	public void lootCountsUpLineByLine () {
		GameStatus game = load ("Arena");
		LootAnimator loot = game.lootAnimator;
		// Low enemy health lets one attack win the fight and bring up the loot screen, which names
		// Brutus.
		game.currentEnemy.health = 10;
		Scenes.tap ("attack");
		Assert.Equal ("You defeated Brutus!", loot.nameText.text);
		// Each loot tap reveals the next line, which starts empty and then counts up: gold to 25,
		// crowd bonus to 0, then experience to 50 with the first item shown.
		Scenes.tap ("loot");
		Scenes.run (Scenes.FRAME);
		Assert.True (loot.goldBonusText.gameObject.activeSelf);
		Scenes.run (0.1f);
		Assert.Equal ("", loot.goldBonusText.text);
		Scenes.tap ("loot");
		Scenes.run (Scenes.FRAME);
		// 25 gold counts by the least step, 10
		Assert.Equal ("Gold: +10", loot.goldBonusText.text);
		Scenes.run (0.2f);
		Assert.Equal ("Gold: +25", loot.goldBonusText.text);
		Assert.True (loot.crowdBonusText.gameObject.activeSelf);
		Assert.Equal ("", loot.crowdBonusText.text);
		Scenes.tap ("loot");
		Scenes.run (0.1f);
		Assert.Equal ("Crowd Bonus: +0", loot.crowdBonusText.text);
		Assert.Equal ("", loot.expText.text);
		Assert.False (loot.itemsToShow [0].activeSelf);
		Scenes.tap ("loot");
		Scenes.run (0.2f);
		Assert.Equal ("Experience: +50", loot.expText.text);
		Assert.True (loot.itemsToShow [0].activeSelf);
	}

	[Fact]
	public void loadingShowsQuoteThenLoadsAndGameOverRerolls () {
		// With potionListCreated set, the catalogue takes its potion effects from the saved prefs
		// instead of rolling them.
		PlayerPrefs.SetInt ("potionListCreated", 1);
		string[] saved = { "Heal", "Mana", "Cure" };
		for (int i = 0; i < 3; i++) {
			PlayerPrefs.SetString ("savedPotionEffect" + i, saved [i]);
		}
		load ("Gladiators");
		Assert.Equal (saved, effects (30, 31, 32));
		LoadScreen screen = Scenes.find<LoadScreen> ("LoadingScreen");
		// Tapping battle shows a tip quote and switches to the arena between 0.2 and 0.3 seconds
		// later, with the slider at 0 before the switch and 0.9 after it.
		Scenes.tap ("battle");
		Assert.Contains (screen.quoteText.text, GladiatorStrings.tip);
		Scenes.run (0.2f);
		Assert.Equal ("Gladiators", SceneManager.GetActiveScene ().name);
		Assert.Equal (0f, screen.loadingSlider.value);
		Scenes.run (0.1f);
		Assert.Equal ("Arena", SceneManager.GetActiveScene ().name);
		Assert.Equal (0.9f, screen.loadingSlider.value);
		GameStatus game = Scenes.find<GameStatus> ("GameStatus");
		// Losing sets GAME_TO_RESET and shows the game over menu. Tapping it clears the flag,
		// shows only the quote and returns to town, where the potion effects are rolled anew.
		game.player.health = 10;
		Scenes.tap ("attack");
		Scenes.run (1.1f);
		Assert.Equal (1, PlayerPrefs.GetInt (GameStatus.GAME_TO_RESET));
		Assert.True (game.gameOverMenu.gameObject.activeSelf);
		Assert.True (Scenes.tap ("gameOver"));
		LoadScreen gameOver = Scenes.find<LoadScreen> ("LoadingScreen");
		Assert.True (gameOver.QuoteObject.activeSelf && !gameOver.GladiatorSpecsObject.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt (GameStatus.GAME_TO_RESET));
		Scenes.run (0.3f);
		Assert.Equal ("Gladiators", SceneManager.GetActiveScene ().name);
		Assert.NotEqual (saved, effects (30, 31, 32));
	}
}
