/*
 * On Start, caches the Inventory component of the GameObject named "Inventory".
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour {
	public int id;
	public int location;
	private Inventory inv;

	void Start () {
		inv = GameObject.Find("Inventory").GetComponent<Inventory>(); 
	}
}
