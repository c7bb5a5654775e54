/*
 * Keeps one process-wide list of Item objects built from the Setup/Items resource and restores
 * per-save state from PlayerPrefs: which items are discovered and which effect name each potion
 * and scroll received. Awake builds the list only when it is empty, refills the effect pools,
 * loads the saved flags and names, then has each item draw or reuse its effect. OnDestroy writes
 * the names, the created flag and the discovered flags back. resetDataBase clears the flag so that
 * the next Awake draws fresh effects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class ItemDatabase : MonoBehaviour {

	private static List<Item> database = new List<Item>();
	private static Sprite[] inventorySprite = null;
	public static List<string> potionEffectList = new List<string>();
	public static List<string> scrollEffectList = new List<string>();
	private static bool[] itemsDiscovered;
	/// <summary>
	/// One slot per potion effect name and per scroll effect name (10 and 7), indexed by each
	/// item's potion or scroll number.
	/// </summary>
	public static string[] savedEffectList = new string[10];
	public static string[] savedScrollList = new string[7];
	/// <summary>
	/// False means items draw their effects at random; true means they reuse the saved names.
	/// </summary>
	public static bool isCreated = false;
		
	/// <summary>
	/// Resets potion and scroll creation list.
	/// </summary>
	public static void resetDataBase() {
		ItemDatabase.isCreated = false;
		Item.potionID = 0;
		Item.scrollID = 0;
		// Written at once, so load() in the next Awake reads 0 and draws new effects.
		PlayerPrefs.SetInt("potionListCreated", (isCreated) ? 1 : 0);
	}
	
	//attatched to ItemDatabase Gameobject 
	void Awake() {
	
		if(inventorySprite == null) {
			inventorySprite = Resources.LoadAll<Sprite>("Sprites/Unit/inventory");
		}
		
		if(database.Count == 0) {
            TextAsset asset = Resources.Load<TextAsset>("Setup/Items");
			JsonData itemData = JsonMapper.ToObject(asset.text);
			constructItemDatabase(itemData);
		}
		
		// The effect lists are cleared and refilled on every Awake, so each name appears once.
		constructPotionAndScrollEffects();

		// Must follow construction, since the array is sized from the list and each item receives
		// its own flag.
		loadItemsDiscovered();
	
		// Must run before the loop, because it sets isCreated and the saved names that
		// createPotionEffect and createScrollEffect read.
		load();
		
		for(int i = 0; i < database.Count; ++i) {
			Item item = database[i];
			item.createPotionEffect();
			item.createScrollEffect();
		}

		if(!isCreated) {
			isCreated = true;
		}
	}

	public void discoverItem(int id) {
		// id is an itemIndex, which is a position in the database list.
		itemsDiscovered[id] = true;
	}

	public bool isItemDiscovered(int id) {
		return itemsDiscovered[id];
	}
	
	private void load() {
		for(int i = 0; i < savedEffectList.Length; ++i) {
			// Keys that were never saved return "n/a", which matches no effect case.
			savedEffectList[i] = PlayerPrefs.GetString("savedPotionEffect" + i, "n/a");
		}
		
		for(int i = 0; i < savedScrollList.Length; ++i) {
			savedScrollList[i] = PlayerPrefs.GetString("savedScrollEffect" + i, "n/a");
		}

		isCreated = (PlayerPrefs.GetInt("potionListCreated", 0) == 0) ? false : true;
	}

	private void loadItemsDiscovered() {
		Debug.Log("Load items discovered" + database.Count);
		itemsDiscovered = new bool[database.Count];
		for(int i = 0; i < itemsDiscovered.Length; ++i) {
			itemsDiscovered[i] = (PlayerPrefs.GetInt("itemDiscoveredDatabase"+ i, 0) == 0) ? false : true;
			database[i].setDiscovered(itemsDiscovered[i]);
		}
	}
	
	private void saveItemsDiscovered() {
		for(int i = 0; i < itemsDiscovered.Length; ++i) {
			PlayerPrefs.SetInt("itemDiscoveredDatabase"+ i, (itemsDiscovered[i]) ? 1 : 0);
		}
	}

	void OnDestroy() {
		save();
		// Counters are reset, so any items constructed later are numbered from 0 again.
		Item.potionID = 0;
		Item.scrollID = 0;
		saveItemsDiscovered();
	}
	private void save() {
		for(int i = 0; i < savedEffectList.Length; ++i) {
			PlayerPrefs.SetString("savedPotionEffect" + i, savedEffectList[i]);
		}
		
		for(int i = 0; i < savedScrollList.Length; ++i) {
			PlayerPrefs.SetString("savedScrollEffect" + i, savedScrollList[i]);
		}	
		PlayerPrefs.SetInt("potionListCreated", (isCreated) ? 1 : 0);
	}
	
	public Item FetchItemByID(int id) {
		for (int i = 0; i < database.Count; i++) {
			if(database[i].ID == id) {
				return database[i];
			}	
		}
		return null;
	}
	
	public Item FetchItemBySpriteID(int spriteID) {
		for(int i = 0; i < database.Count; ++i) {
			// Items without a sprite id hold -1, so a search for -1 matches the first of them.
			if(database[i].spriteID == spriteID) {
				return database[i];
			}
		}
		return null;
	}
	
	public int getEffectID(string effectName) {
		for(int i = 0; i < database.Count; ++i) {
			// Returns the list position of the first item with this effect name, or -1 if none has
			// it.
			if(database[i].getEffectName() == effectName) {
				return i;
			}
		}
		return -1;
	}
	
	void constructItemDatabase(JsonData itemData) {
		Debug.Log("item count = " + itemData.Count);
		// Reset so that itemIndex values start at 0 and match list positions.
		Item.position = 0;
		for(int i = 0; i < itemData.Count; ++i) {
			database.Add(new Item(itemData[i], inventorySprite, this));
		}
		
	}
	
	void constructPotionAndScrollEffects() {
		potionEffectList.Clear();
		scrollEffectList.Clear();
		potionEffectList.Add("Heal");
		potionEffectList.Add("Mana");
		potionEffectList.Add("Cure");
		potionEffectList.Add("Stamina");
		potionEffectList.Add("Poison");
		potionEffectList.Add("Burn");
		potionEffectList.Add("Weaken");
		potionEffectList.Add("Frost");
		potionEffectList.Add("Experience");
		potionEffectList.Add("Power");
		
		scrollEffectList.Add("Strength");
		scrollEffectList.Add("Intellect");
		scrollEffectList.Add("Agility");
		scrollEffectList.Add("Enchant Weapon");
		scrollEffectList.Add("Enchant Armor");
		scrollEffectList.Add("Identification");
		scrollEffectList.Add("Discovery");
	}
}
