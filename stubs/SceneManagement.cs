// Stand-in for the game engine (UnityEngine): scene loading; the host builds each scene on sceneLoaded.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single }

	public struct Scene { public string name { get; internal set; } }

	public static class SceneManager {
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		static string active = "", pending;
		static AsyncOperation op;

		public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);
		public static AsyncOperation LoadSceneAsync(string sceneName) {
			pending = sceneName;
			return op = new AsyncOperation { progress = 0.9f };
		}
		public static Scene GetActiveScene() => new Scene { name = active };

		internal static void load() {
			if (pending == null) return;
			active = pending;
			pending = null;
			// Every object is destroyed, so nothing survives a load the way Unity's
			// DontDestroyOnLoad allows.
			foreach (var g in Engine.objects.ToArray()) Object.Destroy(g);
			op.progress = 1f;
			op.isDone = true;
			sceneLoaded?.Invoke(new Scene { name = active }, LoadSceneMode.Single);
		}
	}
}
