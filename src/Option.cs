/*
 * Reads the sound and music switches from PlayerPrefs, where both default to on. It also stores
 * purchase results there: ads removed, each donation by index, and the last receipt id.
 * setUpDebugText lists the stored values; donations 0 and 2 made show "donations: 101".
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour {
	public Text debugText;
	public GameObject[] donationThanks;

	public static bool soundOn {
		get { return PlayerPrefs.GetInt("soundOn", 1) == 1; }
	}

	public static bool musicOn {
		get { return PlayerPrefs.GetInt("musicOn", 1) == 1; }
	}

	public void removeAds() {
		PlayerPrefs.SetInt("adsRemoved", 1);
	}

	public void checkForDonation(int i) {
		PlayerPrefs.SetInt("donation" + i, 1);
	}

	public void purchaseDonation(int i) {
		checkForDonation(i);
		// i must be 0, 1 or 2 to match the three thank-you objects.
		donationThanks[i].SetActive(true);
	}

	public void updateReceipt(string id) {
		PlayerPrefs.SetString("receipt", id);
	}

	public void setUpDebugText() {
		debugText.text = string.Format("adsRemoved: {0} donations: {1}{2}{3} receipt: {4}", PlayerPrefs.GetInt("adsRemoved", 0),
			PlayerPrefs.GetInt("donation0", 0), PlayerPrefs.GetInt("donation1", 0), PlayerPrefs.GetInt("donation2", 0), PlayerPrefs.GetString("receipt", ""));
	}
}
