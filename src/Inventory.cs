/*
 * Shows the saved items in the inventory slots and opens the description for whichever one is
 * tapped. Start reads one item id per slot from PlayerPrefs and fetches it from ItemDatabase. It
 * makes a clickable icon for each found item and keeps the icons and items in two parallel lists.
 * The shop buttons then use hideItems and revealAllItems to filter those icons by item type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour {
	public GameStatus gameStatus;
	public MenuFinder menuFinder;
	private List<GameObject> itemObjects = new List<GameObject>();
	private List<Item> items = new List<Item>();
	private Item inspectedItem;

	// Each slot shows the item saved as "inventory" + slot id.
	void Start() {
		ItemDatabase itemDatabase = GameObject.Find("ItemDatabase").GetComponent<ItemDatabase>();
		Transform panel = menuFinder.InventorySlotPanel;
		for(int i = 0; i < panel.childCount; i++) {
			ItemSlot slot = panel.GetChild(i).GetComponent<ItemSlot>();
			if(slot == null) {
				continue;
			}
			// A missing key reads -1. A slot whose id fetches no item stays empty.
			Item item = itemDatabase.FetchItemByID(PlayerPrefs.GetInt("inventory" + slot.id, -1));
			if(item == null) {
				continue;
			}
			GameObject itemObject = new GameObject("item" + slot.id);
			itemObject.transform.SetParent(slot.transform);
			itemObject.AddComponent<Image>().sprite = item.Sprite;
			// slot, item and itemObject are declared inside the loop, so each listener captures
			// its own.
			itemObject.AddComponent<Button>().onClick.AddListener(() => inspect(slot, item, itemObject));
			// Both lists grow together, so index i in hideItems refers to the same item in each.
			itemObjects.Add(itemObject);
			items.Add(item);
		}
	}

	private void inspect(ItemSlot slot, Item item, GameObject itemObject) {
		inspectedItem = item;
		menuFinder.setLocation(slot.location);
		menuFinder.itemTitle.GetComponent<Text>().text = item.getTitle();
		menuFinder.itemDescription.GetComponent<Text>().text = item.getDescription();
		// A copy of the tapped icon is placed in the description slot.
		Instantiate(itemObject).transform.SetParent(menuFinder.itemDescriptionSlot);
		string type = item.type;
		// All five equipment types share the "equip" button panel. Any other type opens the panel
		// named after it.
		bool equip = type == "weapon" || type == "shield" || type == "armor" || type == "helmet" || type == "ring";
		menuFinder.openItemDescription(equip ? "equip" : type);
	}

	public void dropItem() {
		inspectedItem = null;
	}

	// "magic": the magic shop takes potions, scrolls and books, so those hide; "shop": the rest hide.
	public void hideItems(string shop) {
		for(int i = 0; i < items.Count; i++) {
			string type = items[i].type;
			bool magic = type == "potion" || type == "scroll" || type == "book";
			// Any value other than "magic" behaves like "shop".
			itemObjects[i].SetActive(magic != (shop == "magic"));
		}
	}

	public void revealAllItems() {
		foreach(GameObject itemObject in itemObjects) {
			itemObject.SetActive(true);
		}
	}
}
