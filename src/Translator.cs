/*
 * Translates English text into the language saved in PlayerPrefs and maps array names to the
 * gladiator string arrays, giving null for unknown names. The translation table is a static shared
 * by all instances.
 */
using LitJson;
using UnityEngine;

public class Translator {
	private static JsonData translations;

	public static string getLanguage() {
		return PlayerPrefs.GetString("language", "en");
	}

	// Setup/Translations holds {language: {English text: translation}}; missing entries stay English.
	public string translate(string text) {
		string language = getLanguage();
		if(language == "en") {
			return text;
		}
		// The file is read only on the first non-English lookup and kept afterwards.
		if(translations == null) {
			translations = JsonMapper.ToObject(Resources.Load<TextAsset>("Setup/Translations").text);
		}
		if(translations.ContainsKey(language) && translations[language].ContainsKey(text)) {
			return translations[language][text].ToString();
		}
		return text;
	}

	public string[] getGladiatorStringArray(string arrayName) {
		switch(arrayName) {
		case "quote":
			return GladiatorStrings.tip;
		case "public":
			return GladiatorStrings.publicText;
		case "crowd":
			return GladiatorStrings.crowdText;
		}
		return null;
	}
}
