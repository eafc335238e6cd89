// The engine's part, as the installed game is opened: registers the scene builders, loads Menu and
// runs frames at 30 per second as the typed commands ask (see README).
using System;
using System.Globalization;
using System.Net;
using UnityEngine;

public static class Host {
	public const float FPS = 30;

	// A fresh start: server is the game server's address (or null), save the persistent data folder.
	public static void Start(string server, string save) {
		PlayerLoop.Reset();
		if (server != null) {
			URL.HOST = server.EndsWith("/") ? server : server + "/";
			WebRequest.DefaultWebProxy = new WebProxy(server);
		}
		if (save != null) Application.persistentDataPath = save;
		Scenes.Register();
		PlayerLoop.LoadLevel("Menu");
		Frame();
	}

	public static void Frame() {
		PlayerLoop.Frame(1 / FPS);
	}

	static float F(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// Runs one typed command; false on quit.
	public static bool Do(string line) {
		string[] w = line.Trim().Split(' ', line.TrimStart().StartsWith("send") ? 4 : 5, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0]) {
		case "wait":
			PlayerLoop.Run(F(w[1]), FPS);
			break;
		case "key":
			PlayerLoop.SetInput(Input.mousePosition, false, Enum.Parse<KeyCode>(w[1]));
			Frame();
			break;
		case "swipe":
			Swipe(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
			break;
		case "click":
		case "send":
			GameObject go = GameObject.Find(w[1]);
			if (go == null) Console.WriteLine("no active object named " + w[1]);
			else if (w[0] == "click") go.SendMessage("OnClick");
			else go.SendMessage(w[2], w.Length > 3 ? w[3] : null);
			Frame();
			break;
		case "load":
			Application.LoadLevel(w[1]);
			Frame();
			break;
		case "show":
			Show();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command " + w[0]);
			break;
		}
		return !PlayerLoop.quit;
	}

	// Press at (x1,y1), drag to (x2,y2) over 0.2 s of frames, release.
	public static void Swipe(float x1, float y1, float x2, float y2) {
		int n = (int)(0.2f * FPS);
		for (int i = 0; i <= n; i++) {
			PlayerLoop.SetInput(new Vector3(x1 + (x2 - x1) * i / n, y1 + (y2 - y1) * i / n, 0), true);
			Frame();
		}
		PlayerLoop.SetInput(new Vector3(x2, y2, 0), false);
		Frame();
	}

	// The scene name, then what each active object shows.
	public static void Show() {
		Console.WriteLine("scene " + PlayerLoop.scene);
		foreach (UILabel l in PlayerLoop.Active<UILabel>())
			if (l.enabled) Console.WriteLine("label " + l.name + ": " + l.text.Replace("\n", " / ") + (l.alpha < 1 ? " (alpha " + l.alpha + ")" : ""));
		foreach (UIPanel p in PlayerLoop.Active<UIPanel>())
			if (p.enabled) Console.WriteLine("panel " + p.name + ": alpha " + p.alpha);
		foreach (UITexture t in PlayerLoop.Active<UITexture>())
			if (t.enabled && t.mainTexture != null) Console.WriteLine("texture " + t.name + ": " + t.mainTexture.width + "x" + t.mainTexture.height);
		foreach (string d in GUI.drawn)
			Console.WriteLine("gui " + d);
	}
}
