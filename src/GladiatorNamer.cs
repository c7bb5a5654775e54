/*
 * Gives the gladiator a first and a family name, drawn from fixed lists the first time each is
 * asked for. After that, the same saved names come back every time. Random.Range with int bounds
 * excludes the top, so any index from 0 to 7 can be drawn.
 */
using UnityEngine;

public static class GladiatorNamer {
	private static string[] names = { "Marcus", "Lucius", "Gaius", "Titus", "Quintus", "Decimus", "Aulus", "Servius" };
	private static string[] familyNames = { "Aurelius", "Valerius", "Cornelius", "Flavius", "Claudius", "Octavius", "Sabinus", "Crassus" };

	public static string getName() {
		return getSaved("gladiatorName", names);
	}

	public static string getFullName() {
		return getName() + " " + getSaved("gladiatorFamilyName", familyNames);
	}

	// Drawn once, then kept in PlayerPrefs.
	private static string getSaved(string key, string[] list) {
		if(!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetString(key, list[Random.Range(0, list.Length)]);
		}
		return PlayerPrefs.GetString(key);
	}
}
