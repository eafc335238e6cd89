// Scene builders: the main menu (with the kept Team object and the services), the solo and arcade
// menus and the stats screen.
using UnityEngine;

public static partial class Scenes {
	// The camera with the menu manager: MenuElement hands taps to the manager on Camera.main, and
	// only VeryFirstMenuManager knows train_play and arcade_play.
	static GameObject MenuCamera(GameObject root, string back) {
		GameObject cam = Build.MainCamera().gameObject;
		UIPanel loading = TextPanel("loading", root, "@menu_loading", out _);
		cam.AddComponent<VeryFirstMenuManager>().loading = loading;
		Back(cam, root, back);
		return cam;
	}

	// Escape (Android's back) quits when back is null, else loads back, as the back button does.
	static void Back(GameObject cam, GameObject root, string back) {
		OnBackPressed b = cam.AddComponent<OnBackPressed>();
		b.shouldQuit = back == null;
		b.levelToLoad = back;
		if (back == null) return;
		Build.Tap<mBackButton>("back", root, "@menu_back");
	}

	// A lockable icon (Cup, Bonus): its threshold label, lit sprite and unlit sprite.
	static GameObject Icon(string name, GameObject parent, float x, out UILabel value, out UISlicedSprite sprite, out UISlicedSprite nosprite) {
		GameObject go = Build.Obj(name, parent, x);
		value = Build.Label("value", go, "");
		sprite = Build.Sprite("sprite", go);
		nosprite = Build.Sprite("nosprite", go);
		return go;
	}

	static void MenuScene() {
		GameObject root = Build.UIRoot();
		GameObject cam = MenuCamera(root, null);
		// Android's UnitySendMessage (androidMessage) names this object; a typed send cannot give a space.
		cam.name = "MainCamera";
		foreach (string e in new[] { "train", "arcade", "challenges", "stats", "achievements", "leaderboard" })
			Build.Button(e, root, e, "@menu_" + e);
		VeryFirstMenuManager m = cam.GetComponent<VeryFirstMenuManager>();
		// Plain texts: Strings translates active labels once, and the manager hides one of these first.
		m.signIn = Build.Button("signin", root, "signin", "Sign in").gameObject;
		m.signOut = Build.Button("signout", root, "signout", "Sign out").gameObject;
		// The services sit on the object Team keeps: GooglePlayGamesManager's instance (cloud saves)
		// and the notification receiver outlive the menu. Each visit of the menu adds one more.
		GameObject team = Build.Obj("Team");
		team.AddComponent<Team>();
		team.AddComponent<MyAnalytics>();
		team.AddComponent<GooglePlayGamesManager>();
		team.AddComponent<Stats>();
		team.AddComponent<PushNotification>();
		team.AddComponent<PresageScript>();
		Build.Obj("AndroidReceiver", team).AddComponent<AndroidReceiver>();
	}

	static void SoloMenuScene() {
		GameObject root = Build.UIRoot();
		CupsManager m = MenuCamera(root, "Menu").AddComponent<CupsManager>();
		m.cups = new Cup[4];
		for (int i = 0; i < 4; i++) {
			Cup c = Icon("cup" + (i + 1), root, i, out UILabel v, out UISlicedSprite s, out UISlicedSprite n).AddComponent<Cup>();
			c.value = v;
			c.sprite = s;
			c.nosprite = n;
			m.cups[i] = c;
		}
		m.progressBar = Build.Shaded("progressBar", root, "Custom/Progress").gameObject;
		Build.Label("best", root, "@solo_best");
		m.score = Build.Label("score", root, "");
		Build.Button("train_play", root, "train_play", "@menu_play");
	}

	static void ArcadeMenuScene() {
		GameObject root = Build.UIRoot();
		ArcadeMenuManager m = MenuCamera(root, "Menu").AddComponent<ArcadeMenuManager>();
		// The bonuses that goals unlock, in the game's order (TargetAndBonusManager cases 6 to 9).
		string[] names = { "Fire", "Ice", "Arcane", "Death" };
		m.bonus = new Bonus[4];
		GameObject panel = Build.Panel("Bonus", root, 1).gameObject;
		for (int i = 0; i < 4; i++) {
			GameObject go = Icon(names[i], panel, i, out UILabel v, out UISlicedSprite s, out UISlicedSprite n);
			Build.Label("name", go, "@" + names[i]);
			Bonus b = go.AddComponent<Bonus>();
			b.value = v;
			b.sprite = s;
			b.nosprite = n;
			m.bonus[i] = b;
		}
		m.progressBar = Build.Shaded("progressBar", root, "Custom/Progress").gameObject;
		Build.Label("goals", root, "@arcade_goals");
		m.score = Build.Label("score", root, "");
		Build.Button("arcade_play", root, "arcade_play", "@menu_play");
	}

	static void StatsScene() {
		GameObject root = Build.UIRoot();
		GameObject cam = Build.MainCamera().gameObject;
		StatsDisplay d = cam.AddComponent<StatsDisplay>();
		Back(cam, root, "Menu");
		string[] names = { "but", "miss", "poteau", "transversale", "lucarne", "ratio" };
		ItemStat[] items = new ItemStat[6];
		for (int i = 0; i < 6; i++) {
			items[i] = Build.Obj(names[i], root, 0, -i).AddComponent<ItemStat>();
			items[i].title = Build.Label("title", items[i].gameObject, "@stat_" + names[i]);
			items[i].value = Build.Label("value", items[i].gameObject, "");
		}
		d.but = items[0];
		d.miss = items[1];
		d.poteau = items[2];
		d.transversale = items[3];
		d.lucarne = items[4];
		d.ratio = items[5];
		// The gauge's shader draws _Progress degrees of a circle.
		d.progress = Build.Shaded("gauge", root, "Custom/Gauge").gameObject;
	}
}
