// Stand-in for UnityEngine.Application: level loading, URLs, quitting and the app's folders.
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		static string data = AppContext.BaseDirectory.TrimEnd('/', '\\'), persistent;

		// The folder holding Resources/: the program's own folder.
		public static string dataPath { get { return data; } }
		// A writable folder the host sets; made if missing. Setting it reloads the PlayerPrefs.
		public static string persistentDataPath {
			get {
				if (persistent == null) persistent = Path.Combine(data, "persistent");
				Directory.CreateDirectory(persistent);
				return persistent;
			}
			set { persistent = value; PlayerPrefs.Reload(); }
		}
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Loads at the end of the frame.
		public static void LoadLevel(string name) { PlayerLoop.level = name; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() {
			Debug.Log("Application.Quit");
			PlayerLoop.quit = true;
		}
	}
}
