/*
 * Marks an object as a menu that MenuManager can switch to.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
}
