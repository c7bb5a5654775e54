// The example host: loads the town, then reads lines from standard input. A word taps the button
// of that name; "hold NAME" presses and holds it. After each line two seconds of frames run, then
// the active texts and the fighters' health are printed (Debug.Log prints as it goes).
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	public static void Main () {
		Scenes.load ("Gladiators");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0) {
				continue;
			}
			Console.WriteLine ("> " + line);
			string held = line.StartsWith ("hold ") ? line.Substring (5) : null;
			if (held != null) {
				if (!Scenes.press (held, true)) {
					Console.WriteLine ("(no active button named " + held + ")");
					held = null;
				}
			} else if (!Scenes.tap (line)) {
				Console.WriteLine ("(no active button named " + line + ")");
			}
			Scenes.run (2f);
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text> ()) {
				if (!string.IsNullOrEmpty (text.text)) {
					Console.WriteLine ("  text " + text.name + ": " + text.text.Replace ("\n", " "));
				}
			}
			foreach (Player player in UnityEngine.Object.FindObjectsOfType<Player> ()) {
				Console.WriteLine ("  health " + player.name + ": " + player.health);
			}
			if (held != null) {
				Scenes.press (held, false);
			}
		}
	}
}
