using UnityEngine;
using UnityEngine.UI;

public class MenuFinder : MonoBehaviour {

	/// <summary>
	/// The description panel.
	/// </summary>
	public GameObject descriptionPanel;
	public GameObject InventoryBackButtonParent;
	/// <summary>
	/// The equipment panel.
	/// </summary>
	public Transform EquipmentPanel;
	/// <summary>
	/// The inventory slot panel.
	/// </summary>
	public Transform InventorySlotPanel;
	/// <summary>
	/// The item description slot.
	/// </summary>
	public Transform itemDescriptionSlot;
	/// <summary>
	/// The item description.
	/// </summary>
	public Transform itemDescription;
	/// <summary>
	/// The item title.
	/// </summary>
	public Transform itemTitle;

	/// <summary>
	/// The button equip panel.
	/// </summary>
	public Transform buttonPanelEquip, buttonPanelUnequip, buttonPanelThrowable, 
					 buttonPanelPotion, buttonPanelFood, buttonPanelScroll, buttonPanelBook, 
					 buttonPanelNothing, buttonPanelSell, buttonPanelBuy;

	/// <summary>
	/// The current button panel.
	/// </summary>
	private Transform buttonPanel;

	public Inventory inv;

	//which conversation
	public bool isPalace;
	//which inventory I am suppose to inspect
	public int location;
	/// <summary>
	/// The sell identifier, 0 = show inventory, 1 = show shop, 2 = show magicshop.
	/// </summary>
	public int sellID;

	/// <summary>
	/// Opens the item description.
	/// </summary>
	/// <param name="buttonPanelString">Button panel.</param>
	public Transform openItemDescription(string buttonPanelString) {
		// This sets the buttonPanel field that openItemDescription and closeDescription rely on.
		getButtonPanel(buttonPanelString);
		descriptionPanel.gameObject.SetActive(true);
		buttonPanel.gameObject.SetActive(true);
		if(InventoryBackButtonParent != null) {
			InventoryBackButtonParent.SetActive(false);
		}
		return buttonPanel;
	}

	/// <summary>
	/// Closes the item description.
	/// </summary>
	public void closeItemDescription() {

		inv.dropItem();
		descriptionPanel.gameObject.SetActive(false);
		if(InventoryBackButtonParent != null) {
			InventoryBackButtonParent.SetActive(true);
		}
		if(buttonPanel != null) {
			buttonPanel.gameObject.SetActive(false);
		}
		// Only the first child is destroyed, which is the copy shown in the slot.
		if(itemDescriptionSlot.childCount != 0 && itemDescriptionSlot.GetChild(0) != null) {
			Destroy(itemDescriptionSlot.GetChild(0).gameObject);
		}
	}

	/// <summary>
	/// Sets the location.
	/// </summary>
	/// <param name="i">The index.</param>
	public void setLocation(int i) {
		location = i;
	}

	private void getButtonPanel(string buttonPanelString) {
		// Shop selling mode overrides item type, and locations 1 and 2 always show buy.
		if(sellID != 0) {
			buttonPanel = buttonPanelSell;
		} else if(location == 1 || location == 2) {
			buttonPanel = buttonPanelBuy;
		} else {
			switch(buttonPanelString) {
			case "equip":
				buttonPanel = buttonPanelEquip;
				break;
			case "unequip":
				buttonPanel = buttonPanelUnequip;
				break;
			case "potion":
				buttonPanel = buttonPanelPotion;
				// Child 1 is the identify button; it is turned back on because "usable" turns it
				// off on the same panel.
				buttonPanel.GetComponent<Transform>().GetChild(1).gameObject.SetActive(true);
				break;
			case "scroll":
				// Location 3 shows no actions for scrolls, books and usables.
				if(location == 3) {
					buttonPanel = buttonPanelNothing;
				} else {
					buttonPanel = buttonPanelScroll;
				}
				break;
			case "book":
				if(location == 3) {
					buttonPanel = buttonPanelNothing;
				} else {
					buttonPanel = buttonPanelBook;
				}
				break;
			case "food":
				buttonPanel = buttonPanelFood;
				break;
			case "usable": //Potion button without eye
				if(location == 3) {
					buttonPanel = buttonPanelNothing;
				} else {
					buttonPanel = buttonPanelPotion;
					buttonPanel.GetComponent<Transform>().GetChild(1).gameObject.SetActive(false);
				}
				break;
			case "sell":
				buttonPanel = buttonPanelSell;
				break;
			case "buy":
				buttonPanel = buttonPanelBuy;
				break;
			case "misc":
				buttonPanel = buttonPanelNothing;
				break;
			// Unknown type strings fall back to the throwable panel.
			default:
				buttonPanel = buttonPanelThrowable;
				break;
			}
		}
	}

	public void closeDescription() {
		if(InventoryBackButtonParent != null) {
		InventoryBackButtonParent.GetComponent<Transform>().GetChild(0).
				GetComponent<Button>().onClick.Invoke();
		}
		// This throws if no panel was ever opened.
		buttonPanel.gameObject.SetActive(false);
	}

	public void setInventory() {
		sellID = 0;
		inv.revealAllItems();
		inv.gameStatus.getPlayer().playSound("equip");
	}

	public void setShopSelling() {
		sellID = 1;
		inv.hideItems("magic");
	}

	public void setMagicShopSelling() {
		sellID = 2;
		inv.hideItems("shop");
	}
}
