/*
 * Builds one game item from an entry of the item JSON, copying its stats and reading extra fields
 * according to its type string, and finds its inventory sprite by the name "inventory_" plus its
 * ID. Potions and scrolls take sequence numbers from static counters when they are constructed.
 * createPotionEffect and createScrollEffect later use those numbers either to draw an unused
 * random effect name from the ItemDatabase pools and record it, or to read back the name recorded
 * earlier. Localised text is read straight from the stored JSON by adding a language suffix to the
 * key.
 */
using LitJson;
using System.Linq;
using UnityEngine;

public class Item{

	/// <summary>
	/// Static counter for the next itemIndex; ItemDatabase sets it to 0 before building its list,
	/// so each item's itemIndex equals its place in that list and in the discovered flags.
	/// </summary>
	public static int position = 0;
	/// <summary>
	/// Stays -1 for types that read no spriteid, so FetchItemBySpriteID(-1) returns the first such
	/// item.
	/// </summary>
	public int spriteID = -1; //Must be public
	public int itemLevel;
	public string stats;
	public string effectName;
	private string effect;
	public bool hidesHair;
	/// <summary>
	/// The currect potion ID.
	/// </summary>
	public static int potionID;
	/// <summary>
	/// The current scroll ID.
	/// </summary>
	public static int scrollID;
	/// <summary>
	/// This potion's number among all potions in construction order, used as its slot in
	/// ItemDatabase.savedEffectList, which has 10 entries.
	/// </summary>
	private int currentPotionID;
	/// <summary>
	/// This scroll's number among all scrolls, used as its slot in ItemDatabase.savedScrollList,
	/// which has 7 entries.
	/// </summary>
	private int currentScrollID;
	public int accuracy;
	public string subType;
	public bool discovered;
	private ItemDatabase itemDatabase;
	public int itemIndex;
	private JsonData jsonData;

	//Constructor
	public Item(JsonData item, Sprite[] spriteArray, ItemDatabase itemDatabase) {
		jsonData = item;
		// Post-increment, so the first item built after the reset gets 0.
		itemIndex = position++;
		this.itemDatabase = itemDatabase;
		this.name = item["name"].ToString();
		this.ID = (int) item["id"];
		this.type = item["type"].ToString();
		this.description = item["description"].ToString(); 
		this.usable = (bool) item["usable"];
		this.stackable = (bool) item["stackable"];
		this.strength = (int) item["strength"];
		this.agility = (int) item["agility"];
		this.intellect = (int) item["intellect"];
		this.luck = (int) item["luck"];
		this.hp = (int) item["hp"];
		this.mp = (int) item["mp"];
		this.sp = (int) item["sp"];
		this.dmg = (int) item["dmg"];
		this.def = (int) item["def"];
		this.ability = (int) item["ability"];
		this.stun = (int) item["stun"];
		this.bleed = (int) item["bleed"];
		this.critical = (int) item["critical"];
		this.evade = (int) item["evade"];
		this.lifesteal = (int) item["life steal"];
		this.block = (int) item["block"];
		this.bounce = (int) item["bounce"];
		this.cost = (int) item["cost"];
		this.resistance = (int) item["resistance"];
		this.subType = item["subtype"].ToString();
		
		// Helmets, weapons, shields and armor read spriteid and perLevel, and only helmets read
		// hidehair; a helmet or armor defence of 0 is raised to 1.
		if(type.Equals("helmet")) {
			spriteID = (int) item["spriteid"];
			hidesHair = (bool) item["hidehair"];
			perLevel = float.Parse(item["perLevel"].ToString());
			if(def == 0) { //Don't understand why there needs to this 
				def = 1;
			}
		}	else if(type.Equals("weapon") || type.Equals("shield") || type.Equals("armor")) {
		
			spriteID = (int) item["spriteid"];
			perLevel = float.Parse(item["perLevel"].ToString());
			if(type.Equals("weapon")) {
				// Example: precision 20 gives accuracy 80.
				accuracy = 100 - (int) item["precision"];
			} else if (type.Equals("armor") && def == 0) {
				def = 1;
			}
		}
		
		// Single throws unless exactly one sprite has this name, so every item needs its own
		// inventory sprite.
		this.Sprite = spriteArray.Single(s => s.name == "inventory_" + ID);
		
		if(type.Equals("spear") || type.Equals("bomb")) {
		
			discovered = true;
			// The thrown sprite is the one five IDs on, e.g. ID 40 uses "inventory_45".
			this.throwableSprite = spriteArray.Single(s => s.name == "inventory_" + (ID + 5));
		
		} else if(type.Equals("potion")) {
			
			isPotion = true;
			// Takes the counter value, then advances it, so potions are numbered 0, 1, 2 and so on
			// in load order.
			currentPotionID = potionID;
			potionID++;
		} else if(type.Equals("scroll")) {
			currentScrollID = scrollID;
			scrollID++;
		} else if(type.Equals("food")) {
			discovered = true;
			this.effectName = "Food";
			this.effect = "food";
		} else if(type.Equals("book") || type.Equals("misc")) {
			discovered = true;
		} else if(type.Equals("usable")) {
			discovered = true;
		} else {
			// Only types not matched above read "level"; this includes helmets, weapons, shields
			// and armor.
			this.itemLevel = (int) item["level"];
		}
	}
	
	/// <summary>
	/// Placeholder with ID -1 and no JSON or database, so getItemString and discover cannot be used
	/// on it.
	/// </summary>
	public Item() {
		this.ID = -1;
	}
	
	/// <summary>
	/// Only ID is set, to 1000.
	/// </summary>
	public Item(string gold) {
		this.ID = 1000;
	}
	
	public string name { get; set; }
	public int ID { get; set; }
	public string type { get; set; }
	public string description { get; set; }
	public bool usable { get; set; }
	public bool stackable { get; set; }
	public int strength { get; set; }
	public int agility { get; set; }
	public int intellect { get; set; }
	public int luck { get; set; }
	public int hp { get; set; }
	public int mp { get; set; }
	public int sp { get; set; }
	public int dmg { get; set; }
	public int def { get; set; }
	public int ability { get; set; }
	public int stun { get; set; }
	public int bleed { get; set; }
	public int critical { get; set; }
	public int evade { get; set; }
	public int lifesteal { get; set; }
	public int block { get; set; }
	public int resistance { get; set; }
	public int bounce { get; set; }
	public int rarity { get; set; }
	public float perLevel { get; set; }
	public int cost { get; set; }
	public Sprite Sprite { get; private set; }
	public Sprite throwableSprite { get; set; }
	public bool isPotion { get; private set; }
	
	/// <summary>
	/// Can only switch discovered on: once it is true, it stays true whatever is passed.
	/// </summary>
	public void setDiscovered(bool discovered) {
		if(this.discovered) {
			return;
		}
		this.discovered = discovered;
	}
	
	/// <summary>
	/// Also sets the database flag at itemIndex, which saveItemsDiscovered later writes to
	/// PlayerPrefs.
	/// </summary>
	public void discover() {
		discovered = true;
		itemDatabase.discoverItem(itemIndex);
	}
	
	public override string ToString() {
		return stats;
	}

	public void createScrollEffect() {
		if(type != "scroll") {
			return;
		}

		int idx = Random.Range(0, ItemDatabase.scrollEffectList.Count);

		// First run: take a random remaining name, store it under this scroll's number and remove
		// it from the pool so no other scroll gets it. Later runs: reuse the stored name, so the
		// effects stay the same between sessions.
		if(!ItemDatabase.isCreated) {
			effectName = ItemDatabase.scrollEffectList[idx];
			ItemDatabase.savedScrollList[currentScrollID] = effectName;
			ItemDatabase.scrollEffectList.RemoveAt(idx);
		} else {
			effectName = ItemDatabase.savedScrollList[currentScrollID];
		}

		// Only cost changes for scrolls; a name outside these cases, such as the "n/a" default,
		// keeps the cost from the JSON.
		switch(effectName) {
		case "Enchant Armor":
			cost = 200;
			break;
		case "Enchant Weapon":
			cost = 200;
			break;
		case "Discovery":
			cost = 50;
			break;
		case "Agility":
			cost = 120;
			break;
		case "Strength":
			cost = 120;
			break;
		case "Intellect":
			cost = 120;
			break;
		case "Identification":
			cost = 50;
			break;
		}
	}

	public string getDescription() {
		return getItemString("description");
	}

	public string getTitle() {
		return getItemString("name");
	}

	public string getType() {
		return getItemString("type");
	}

	public string getSubType() {
		return getItemString("subtype");
	}

	/// <summary>
	/// Builds the key from the language: "en" uses value as it is, any other code is appended, e.g.
	/// "name" with "de" becomes "name_de". If getLanguage throws UnityException, the plain key is
	/// used. The key must exist in this item's JSON.
	/// </summary>
	private string getItemString(string value) {
		string item = value;
		try {
			switch(Translator.getLanguage()) {
			case "en":
				item = value;
				break;
			default:
				item = value + "_" + Translator.getLanguage();
				break;
			}
		} catch( UnityException) {
			item = null;
		}
		if(item == null) {
			item = value;
		}
		return jsonData[item].ToString();
	}
	
	public void createPotionEffect() {
		if(!isPotion) {
			return;
		}
		// Same draw-or-reuse scheme as createScrollEffect, indexed by currentPotionID; the pool
		// holds 10 names, one for each slot.
		int idx = Random.Range(0, ItemDatabase.potionEffectList.Count);
		
		if(!ItemDatabase.isCreated) {
			effectName = ItemDatabase.potionEffectList[idx];
			ItemDatabase.savedEffectList[currentPotionID] = effectName;
			ItemDatabase.potionEffectList.RemoveAt(idx);
		} else {
			effectName = ItemDatabase.savedEffectList[currentPotionID];
		}
		
		// Sets both the effect key and the price; an unmatched name leaves effect null and the
		// cost from the JSON.
		switch(effectName) {
		case "Heal":
			effect = "heal";
			cost = 40;
			break;
		case "Mana":
			effect = "mana";
			cost = 30;
			break;
		case "Cure":
			effect = "cure";
			cost = 25;
			break;
		case "Stamina":
			effect = "stamina";
			cost = 200;
			break;
		case "Poison":
			effect = "poisonball";
			cost = 50;
			break;
		case "Burn":
			effect = "fireball";
			cost = 75;
			break;
		case "Weaken":
			effect = "weaken";
			cost = 150;
			break;
		case "Frost":
			effect = "frostball";
			cost = 200;
			break;
		case "Experience":
			effect = "experience";
			cost = 250;
			break;
		case "Power":
			effect = "power";
			cost = 150;
			break;
		}
	}
	
	public string getEffectName() {
		return effectName;
	}
	
	public string getEffect() {
		return effect;
	}
}
