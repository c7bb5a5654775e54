// Stand-in for the game engine (UnityEngine): assets read from Resources/ beside the program, host prefabs, saved prefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class Resources {
		static string root => Path.Combine(AppContext.BaseDirectory, "Resources");
		static Dictionary<string, Object> files = new Dictionary<string, Object>();
		static List<(string path, GameObject prefab)> prefabs = new List<(string, GameObject)>();

		// The host registers a prefab; it leaves the live scene.
		public static void Register(string path, GameObject prefab) {
			prefabs.RemoveAll(p => p.path == path);
			prefabs.Add((path, prefab));
			Engine.leave(prefab, false);
		}

		public static Object Load(string path) => Load<Object>(path);
		public static T Load<T>(string path) where T : Object {
			foreach (var p in prefabs) if (p.path == path && p.prefab is T g) return g;
			// Files are tried in this extension order. Sprites and audio clips carry only their
			// name, with no image or sound data.
			foreach (var ext in new[] { ".json", ".txt", ".png", ".wav" })
				if (File.Exists(Path.Combine(root, path + ext)) && file(Path.Combine(root, path + ext)) is T t) return t;
			return null;
		}
		public static T[] LoadAll<T>(string path) where T : Object {
			path = path.TrimEnd('/');
			var r = prefabs.Where(p => p.path.Substring(0, Math.Max(0, p.path.LastIndexOf('/'))) == path).Select(p => p.prefab).OfType<T>().ToList();
			var dir = Path.Combine(root, path);
			if (Directory.Exists(dir))
				r.AddRange(Directory.GetFiles(dir).OrderBy(Path.GetFileNameWithoutExtension, StringComparer.Ordinal).Select(file).OfType<T>());
			return r.ToArray();
		}

		static Object file(string f) {
			if (files.TryGetValue(f, out var o)) return o;
			string n = Path.GetFileNameWithoutExtension(f);
			switch (Path.GetExtension(f)) {
				case ".json": case ".txt": o = new TextAsset { name = n, text = File.ReadAllText(f) }; break;
				case ".png": o = new Sprite { name = n }; break;
				case ".wav": o = new AudioClip { name = n }; break;
			}
			return files[f] = o;
		}
	}

	// Kept in memory and written through to PlayerPrefs.json in the working directory.
	public static class PlayerPrefs {
		const string F = "PlayerPrefs.json";
		static Dictionary<string, object> d;
		static Dictionary<string, object> prefs {
			get {
				if (d != null) return d;
				d = new Dictionary<string, object>();
				if (File.Exists(F))
					foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(F)))
						d[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? kv.Value.GetInt32() : kv.Value.GetString();
				return d;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		/// <summary>
		/// Each set writes the whole file at once, whereas Unity writes changes on Save or when the
		/// application quits.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { prefs[key] = value; Save(); }
		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static void DeleteAll() { prefs.Clear(); Save(); }
		public static void Save() => File.WriteAllText(F, JsonSerializer.Serialize(prefs));
	}
}
