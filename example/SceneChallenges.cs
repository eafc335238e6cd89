// The challenge scenes: the list of competitions and matches, one match, past and top challenges.
using UnityEngine;

public static partial class Scenes {
	// NGUI's root scaled to the 480-pixel screen height, so children are placed in pixels.
	static GameObject ChRoot() {
		GameObject root = Build.UIRoot();
		// The scale of 1/240 turns 240 pixels into one unit, so a child placed at y 210 ends 0.875
		// units above the root's center and one at y -200 ends about 0.83 below it.
		root.transform.localScale = Vector3.one / 240;
		return root;
	}

	// A panel, hidden, with its label NAMELabel.
	static UIPanel TextPanel(string name, GameObject root, string text, out UILabel label) {
		// Alpha 0 starts the panel hidden; the label comes back through out so the caller can keep
		// it, as with the error label, or drop it, as with the loading label.
		UIPanel p = Build.Panel(name, root, 0);
		label = Build.Label(name + "Label", p.gameObject, text);
		return p;
	}

	// The row prefab of a match list: team names, score, date for past rows; dragging moves the list.
	static GameObject ChRow(bool date) {
		// The row's collider and label positions are fractions of a unit (labels from -0.6 to 0.3,
		// a collider 0.14 high), unlike the pixel offsets used for objects placed on the root.
		GameObject row = PlayerLoop.MakeTemplate("row");
		row.AddComponent<BoxCollider>().size = new Vector3(1, 0.14f, 0.1f);
		ListItem it = row.AddComponent<ListItem>();
		it.label_1 = Build.Label("label_1", row, "", -0.3f);
		it.label_2 = Build.Label("label_2", row, "", 0.3f);
		// Past rows get a date label and no score label, and other rows the reverse, so exactly
		// one of date_label and label_score is set on the ListItem.
		if (date) it.date_label = Build.Label("date_label", row, "", -0.6f);
		else it.label_score = Build.Label("label_score", row, "");
		Build.Obj("drag", row).AddComponent<UIDragObject>();
		return row;
	}

	static GameObject ChList(GameObject root) {
		// FirstMenuScene and PastMenuScene both hand this object to their manager as MenuParent;
		// it sits at local z -0.104 under the root.
		GameObject p = Build.Obj("MenuParent", root, 0, 0, -0.104f);
		p.AddComponent<SpringPosition>();
		return p;
	}

	static void FirstMenuScene() {
		Camera cam = Build.MainCamera();
		cam.backgroundColor = Color.white;
		GameObject c = cam.gameObject;
		FirstMenuManager m = c.AddComponent<FirstMenuManager>();
		c.AddComponent<ResourcesManager>();
		GameObject root = ChRoot();
		// Escape and the back button return to Menu, the scene Host loads at start; the other
		// challenge scenes go back to FirstMenu instead.
		Back(c, root, "Menu");
		m.splashscreen = Build.Obj("splashscreen", root).AddComponent<UITexture>();
		m.errorPanel = TextPanel("errorPanel", root, "", out m.errorLabel);
		UILabel l;
		m.loadingPanel = TextPanel("loadingPanel", root, "@menu_loading", out l);
		Build.Label("title", root, "@menu_challenges", 0, 210);
		// The flag carousel: the center flag and two hidden jokers are made from the prefab.
		m.flipContainer = Build.Obj("flipContainer", root, 0, 120);
		// centerPosition shares flipContainer's spot at (0, 120), the side slots stand 150 pixels
		// to either side, and the out points stand 400 pixels out.
		m.centerPosition = Build.Obj("centerPosition", root, 0, 120).transform;
		m.leftFlag = Build.Obj("leftFlag", root, -150, 120).transform;
		m.rightFlag = Build.Obj("rightFlag", root, 150, 120).transform;
		m.leftOut = Build.Obj("leftOut", root, -400, 120).transform;
		m.rightOut = Build.Obj("rightOut", root, 400, 120).transform;
		// Side slots are scaled 64 by 42 against the template's 96 by 64, about two thirds of the
		// center flag's size.
		m.leftFlag.localScale = m.rightFlag.localScale = new Vector3(64, 42, 1);
		m.flag = PlayerLoop.MakeTemplate("flag");
		m.flag.AddComponent<UITexture>();
		m.flag.AddComponent<BoxCollider>();
		m.flag.AddComponent<MenuElement>();
		m.flag.transform.localScale = new Vector3(96, 64, 1);
		// The arrows that turn the carousel.
		m.leftButton = Build.Button("left", m.flipContainer, "left", null, -150, 0).GetComponent<UISlicedSprite>();
		// The arrows are children of flipContainer, so their ±150 offsets land on the side flag
		// slots at (±150, 120); both start at alpha 0.
		m.rightButton = Build.Button("right", m.flipContainer, "right", null, 150, 0).GetComponent<UISlicedSprite>();
		m.leftButton.alpha = m.rightButton.alpha = 0;
		m.MenuParent = ChList(root);
		m.parent = m.MenuParent.transform;
		m.menuItem = ChRow(false);
		Build.Button("facebook", root, "facebook", "@facebook", 300, -200);
		Build.Button("train", root, "train", "@menu_train", 0, -200);
		GameObject best = Build.Button("best", root, "best", null, -300, -200).gameObject;
		GameObject past = Build.Button("past", root, "past", null, -150, -200).gameObject;
		// The best and past buttons have no caption, start inactive and are kept in serviceButtons
		// in that order, best at 0 and past at 1.
		best.SetActive(false);
		past.SetActive(false);
		m.serviceButtons = new GameObject[] { best, past };
	}

	static void MainMenuScene() {
		GameObject c = Build.MainCamera().gameObject;
		MenuManager m = c.AddComponent<MenuManager>();
		c.AddComponent<ResourcesManager>();
		c.AddComponent<AudioSource>().clip = AudioClip.Create("whistle", 1);
		m.jerseyShader = Shader.Find("Custom/Jersey");
		m.jerseyMaterialSource = new Material(m.jerseyShader);
		GameObject root = ChRoot();
		Back(c, root, "FirstMenu");
		m.splashscreen = Build.Obj("splashscreen", root).AddComponent<UITexture>();
		m.splashscreen.alpha = 0;
		m.errorPanel = TextPanel("errorPanel", root, "", out m.errorLabel);
		UILabel l;
		m.loadingPanel = TextPanel("loadingPanel", root, "@menu_loading", out l);
		Build.Label("pick", root, "@challenge_pick", 0, 210);
		// Each side (logo, name, score) bounces in from off screen; the logo picks the side.
		for (int i = 0; i < 2; i++) {
			// i = 0 builds the left side at x -200 and i = 1 the right side at 200, both at y 40.
			// The logo, team and score sit 40, -40 and -90 pixels from the side's center, which
			// gives y 80, 0 and -50 on the root.
			GameObject side = Build.Obj(i == 0 ? "leftSide" : "rightSide", root, i == 0 ? -200 : 200, 40);
			// Both logos carry the element logo and differ only in index: 0 on the left, 1 on the
			// right.
			GameObject logo = Build.Button("logo" + i, side, "logo", null, 0, 40, i).gameObject;
			logo.AddComponent<UITexture>();
			logo.AddComponent<MeshRenderer>().enabled = false;
			logo.transform.localScale = new Vector3(96, 64, 1);
			UILabel team = Build.Label("team" + i, side, "", 0, -40);
			UILabel score = Build.Label("score" + i, side, "", 0, -90);
			if (i == 0) {
				m.left = side.AddComponent<ButtonClash>();
				m.logoLeft = logo;
				m.teamLeft = team;
				m.scoreLeft = score;
			} else {
				m.right = side.AddComponent<ButtonClash>();
				m.logoRight = logo;
				m.teamRight = team;
				m.scoreRight = score;
			}
		}
		m.vs = Build.Sprite("vs", root).gameObject.AddComponent<ImageCrash>();
		Build.Label("caption", m.vs.gameObject, "@challenge_vs");
		m.buttonGo = Build.Button("play", root, "play", "@menu_play", 0, -150).GetComponent<UISlicedSprite>();
		Build.Button("facebook", root, "facebook", "@facebook", 300, -150);
		// The ad banner: a tap opens the ad's link.
		GameObject ad = Build.Button("topmercato", root, "topmercato", null, 0, -210).gameObject;
		m.ad = ad.AddComponent<AdDisplay>();
		m.ad.title = Build.Label("adTitle", ad, "", -300, 0);
		m.ad.content = Build.Label("adContent", ad, "", 0, 0);
	}

	static void PastMenuScene() {
		GameObject c = Build.MainCamera().gameObject;
		PastChallenges p = c.AddComponent<PastChallenges>();
		GameObject root = ChRoot();
		Back(c, root, "FirstMenu");
		Build.Label("title", root, "@challenge_past", 0, 210);
		p.MenuParent = ChList(root);
		p.menuItem = ChRow(true);
	}

	static void BestTeamsMenuScene() {
		GameObject c = Build.MainCamera().gameObject;
		TopChallengeMenu t = c.AddComponent<TopChallengeMenu>();
		c.AddComponent<ResourcesManager>();
		t.jerseyMaterialSource = new Material(Shader.Find("Custom/Jersey"));
		GameObject root = ChRoot();
		Back(c, root, "FirstMenu");
		Build.Label("title", root, "@challenge_best", 0, 210);
		// The top challenges are three fixed rows, not rows cloned from a template; y = 120 - 80i
		// puts them at 120, 40 and -40.
		t.items = new ListItem[3];
		for (int i = 0; i < 3; i++) {
			ListItem it = t.items[i] = Build.Obj("item" + i, root, 0, 120 - 80 * i).AddComponent<ListItem>();
			it.label_1 = Build.Label("label_1", it.gameObject, "", -100);
			it.label_2 = Build.Label("label_2", it.gameObject, "", 100);
			it.label_score = Build.Label("label_score", it.gameObject, "", 250);
			// The flag child at x -250 holds a UITexture, and its MeshRenderer is added disabled,
			// as on MainMenuScene's logos.
			it.flag = Build.Obj("flag", it.gameObject, -250);
			it.flag.AddComponent<UITexture>();
			it.flag.AddComponent<MeshRenderer>().enabled = false;
		}
	}
}
