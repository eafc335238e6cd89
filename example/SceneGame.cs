// The Game scene: pitch, goal with its zones, keeper, ball and target templates, HUD and pop-ups;
// the managers on the main camera. Goal mouth x -5.85..5.85, y 0..4.85 on the line z = 70.
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// Colliders made here are triggers by default; only the solid parts, the ground and the goal
	/// bars, pass trigger as false.
	/// </summary>
	static GameObject Box(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz, bool trigger = true) {
		GameObject go = Build.Obj(name, parent, x, y, z);
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return go;
	}

	// A ball prefab of a given size: body, sphere, kick sounds, turned model, touch zone.
	static GameObject Ball(string name, float scale) {
		// The three ball prefabs differ only in scale (1, 1.5 and 0.6 in GameScene). The sphere
		// radius of 0.25 and the touch zone child are local, so they scale with the ball.
		GameObject go = PlayerLoop.MakeTemplate(name);
		go.tag = "Ball";
		go.transform.localScale = Vector3.one * scale;
		go.AddComponent<Rigidbody>();
		go.AddComponent<SphereCollider>().radius = 0.25f;
		go.AddComponent<AudioSource>();
		BallFlickV2 b = go.AddComponent<BallFlickV2>();
		b.shortRange = 0.3f;
		b.speed = 1.5f;
		b.kicks = new[] { AudioClip.Create("kick1", 0.3f), AudioClip.Create("kick2", 0.3f) };
		b.metal_sound = AudioClip.Create("metal", 0.5f);
		b.model = Build.Obj("model", go);
		b.model.AddComponent<MeshRenderer>();
		SphereCollider touch = Build.Obj("touchZone", go).AddComponent<SphereCollider>();
		touch.isTrigger = true;
		b.touchZone = touch;
		return go;
	}

	static GameObject Target(string name) {
		GameObject go = PlayerLoop.MakeTemplate(name);
		go.tag = "Target";
		// Layer 8 is shared with the goal's two Lucarne corner zones.
		go.layer = 8;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<BoxCollider>().size = new Vector3(2, 1, 2);
		go.GetComponent<BoxCollider>().isTrigger = true;
		TargetBehavior t = go.AddComponent<TargetBehavior>();
		t.speedTarget = 3;
		// The limits -4.5 to 4.5 across and 1.5 to 3.5 up lie inside the goal mouth (x ±5.85, y 0
		// to 4.85). They stay 1.35 units inside each post and below the bar.
		t.poteauGauche = -4.5f;
		t.poteauDroite = 4.5f;
		t.groundLimit = 1.5f;
		t.poteauHaut = 3.5f;
		return go;
	}

	static void GameScene() {
		GameObject cam = Build.MainCamera(25, 20, 20).gameObject;
		GameManager gm = cam.AddComponent<GameManager>();
		TargetAndBonusManager tb = cam.AddComponent<TargetAndBonusManager>();
		EffectManager fx = cam.AddComponent<EffectManager>();
		cam.AddComponent<AdMobManagerSoccer>().androidInterstitial = Build.Obj("interstitial").AddComponent<AndroidAdMobBannerInterstitial>();
		GameSoundManager snd = cam.AddComponent<GameSoundManager>();
		snd.source = Build.Obj("sound", cam).AddComponent<AudioSource>();
		snd.loop = Build.Obj("crowd", cam).AddComponent<AudioSource>();
		snd.sounds = new[] { AudioClip.Create("chant1", 3), AudioClip.Create("chant2", 4), AudioClip.Create("whistle", 1) };
		snd.frequenceMin = 5;
		snd.frequenceMax = 15;
		UISpawner spawner = Build.Obj("UISpawner", cam).AddComponent<UISpawner>();
		spawner.quads = new[] { Build.Obj("bar1", spawner.gameObject), Build.Obj("bar2", spawner.gameObject) };
		// The last three keys are the same strings the goal zones carry: poteau, transversal and
		// lucarne.
		spawner.keys = new[] { "ready", "poteau", "transversal", "lucarne" };
		spawner.textures = new Texture[4];
		// Keys and textures pair by index: texture i is 256 by 128 and named keys[i].
		for (int i = 0; i < 4; i++) spawner.textures[i] = new Texture2D(256, 128) { name = spawner.keys[i] };
		foreach (GameObject q in spawner.quads) q.AddComponent<MeshRenderer>();

		// Intro flight ending near the first shot's view, and the spawn points (the root is skipped).
		gm.cameraPath = Build.Obj("CameraPath", null, 25, 20, 20).transform;
		// The path's children are placed relative to its root at (25, 20, 20), which is also the
		// camera's start, so cam1 lands at (10, 12, 30) and cam2 at (0, 5, 43).
		Build.Obj("cam1", gm.cameraPath.gameObject, -15, -8, 10);
		Build.Obj("cam2", gm.cameraPath.gameObject, -25, -15, 23);
		gm.path = Build.Obj("SpawnPath");
		// SpawnPath stands at the origin, so the spawn points are world points: one centered 20
		// units before the goal line at z 70, and two 8 units to either side and 18 units before
		// it.
		Build.Obj("spawn1", gm.path, 0, 0, 50);
		Build.Obj("spawn2", gm.path, -8, 0, 52);
		Build.Obj("spawn3", gm.path, 8, 0, 52);
		// The ground is a solid slab 80 wide and 90 deep whose top is at y 0; it reaches from z 20
		// to z 110, past the goal.
		Box("Ground", null, 0, -0.5f, 65, 80, 1, 90, false);

		// The goal: solid neon bars named Poteau, zones just inside them, corners, the net trigger.
		GameObject goal = Build.Obj("Goal", null, 0, 2.5f, 70);
		goal.tag = "Goal";
		gm.goal = goal.transform;
		// The order in zones matters, because the key assignments below index into it: 0 to 2 are
		// the bars, 3 and 4 the post zones, 5 the crossbar zone, and 6 and 7 the corners.
		System.Collections.Generic.List<GoalZone> zones = new System.Collections.Generic.List<GoalZone>();
		string[] keys = { "poteau", "poteau", "transversal" };
		for (int i = 0; i < 3; i++) {
			// With the goal at y 2.5, the posts at x ±6 span y 0 to 5 and have their inner faces
			// at ±5.85. The crossbar's center is at y 5, so its underside at 4.85 closes the
			// mouth.
			GameObject bar = i < 2 ? Box("Poteau", goal, i == 0 ? -6 : 6, 0, 0, 0.3f, 5, 0.3f, false) : Box("Poteau", goal, 0, 2.5f, 0, 12.3f, 0.3f, 0.3f, false);
			bar.tag = "Metal";
			bar.AddComponent<MeshRenderer>();
			Build.Obj("neon1", bar).AddComponent<MeshRenderer>();
			Build.Obj("neon2", bar).AddComponent<MeshRenderer>();
			zones.Add(bar.AddComponent<GoalZone>());
			zones[i].key = keys[i];
		}
		// These trigger zones tile a band just inside the frame without overlapping. On each side,
		// the post zone covers x 4.85 to 5.85 from y 0 to 3.35, and the corner covers x 4.35 to
		// 5.85 from y 3.35 to 4.85. The crossbar zone covers x -4.35 to 4.35 from y 4.1 to 4.85.
		// All of them span z 69 to 70.2 around the line.
		zones.Add(Box("ZonePoteauL", goal, -5.35f, -0.825f, -0.4f, 1, 3.35f, 1.2f).AddComponent<GoalZone>());
		zones.Add(Box("ZonePoteauR", goal, 5.35f, -0.825f, -0.4f, 1, 3.35f, 1.2f).AddComponent<GoalZone>());
		zones.Add(Box("ZoneTransversal", goal, 0, 1.975f, -0.4f, 8.7f, 0.75f, 1.2f).AddComponent<GoalZone>());
		zones[3].key = zones[4].key = "poteau";
		zones[5].key = "transversal";
		for (int i = 1; i <= 2; i++) {
			GameObject corner = Box("Lucarne" + i, goal, i == 1 ? -5.1f : 5.1f, 1.6f, -0.4f, 1.5f, 1.5f, 1.2f);
			corner.tag = "SpecialZone";
			corner.layer = 8;
			zones.Add(corner.AddComponent<GoalZone>());
			zones[zones.Count - 1].key = "lucarne";
		}
		// The net trigger fills the mouth exactly, x -5.85 to 5.85 and y 0 to 4.85. It runs from z
		// 70.5 to 73, so it begins half a unit behind the line.
		GoalDetection detection = Box("GoalDetection", goal, 0, -0.075f, 1.75f, 11.7f, 4.85f, 2.5f).AddComponent<GoalDetection>();
		detection.manager = gm;
		detection.particle = PlayerLoop.MakeTemplate("goalParticle");
		foreach (GoalZone z in zones) z.goal = detection;

		// The keeper: clips, an animations child with its body, reach trigger and one ragdoll bone.
		GameObject keeper = Build.Obj("Keeper", null, 0, 0, 68);
		keeper.tag = "Keeper";
		gm.keeper = keeper;
		KeeperController kc = keeper.AddComponent<KeeperController>();
		kc.keeperSpeed = 2;
		// The keeper stands 2 units before the line. The TranslationWall is a trigger sheet 30
		// wide and 20 high at z 67, a unit in front of him; it is made at the scene root, not
		// under the keeper.
		kc.translationWall = Box("TranslationWall", null, 0, 0, 67, 30, 20, 0.2f).GetComponent<Collider>();
		Animation anim = keeper.AddComponent<Animation>();
		foreach (string c in new[] { "move_squat_right", "move_squat_left", "save_aerial_right", "save_aerial_left", "save_mid_right", "save_mid_left", "save_overhead" })
			anim.AddClip(c, 0.8f);
		anim.AddClip("stance", 0.4f);
		GameObject body = Build.Obj("animations", keeper);
		// The body's collider sizes are in its local units, which the 2.5 scale multiplies: the
		// capsule of radius 0.3 and height 1 becomes about 0.75 by 2.5, and the reach box becomes
		// 2.5 by 3 by 1.5.
		body.transform.localScale = Vector3.one * 2.5f;
		CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
		capsule.radius = 0.3f;
		capsule.height = 1;
		capsule.center = new Vector3(0, 0.5f, 0);
		BoxCollider reach = body.AddComponent<BoxCollider>();
		reach.size = new Vector3(1, 1.2f, 0.6f);
		reach.center = new Vector3(0, 0.6f, 0);
		reach.isTrigger = true;
		body.AddComponent<DetectGoalCollision>();
		body.AddComponent<Ragdoll>();
		Build.Obj("pelvis", body, 0, 0.4f, 0).AddComponent<Rigidbody>();
		// The side zones meet at x 0: the left one spans -20 to 0 and the right one 0 to 20. Both
		// are 12 high and centered at z 59, eleven units before the goal line.
		Box("ZoneLeft", null, -10, 2, 59, 20, 12, 2).AddComponent<ZoneGoalTrigger>().message = "left";
		Box("ZoneRight", null, 10, 2, 59, 20, 12, 2).AddComponent<ZoneGoalTrigger>().message = "right";

		// Prefabs: balls, the ten targets, the effects.
		tb.ball = Ball("ball", 1);
		tb.bigball = Ball("bigball", 1.5f);
		tb.smallball = Ball("smallball", 0.6f);
		tb.bigBallTarget = Target("bigBallTarget");
		tb.smallBallTarget = Target("smallBallTarget");
		tb.smallKeeperTarget = Target("smallKeeperTarget");
		tb.bigKeeperTarget = Target("bigKeeperTarget");
		// For two targets the field and prefab names differ: bonus3BallTarget gets
		// winTripleBallTarget, and tripleShotTarget gets multiBallTarget.
		tb.bonus3BallTarget = Target("winTripleBallTarget");
		tb.tripleShotTarget = Target("multiBallTarget");
		tb.fireBallTarget = Target("fireBallTarget");
		tb.iceBallTarget = Target("iceBallTarget");
		tb.arcaneBallTarget = Target("arcaneBallTarget");
		tb.deathBallTarget = Target("deathBallTarget");
		fx.targetBoomEffect = PlayerLoop.MakeTemplate("targetBoom");
		fx.fireEffect = PlayerLoop.MakeTemplate("fire");
		fx.iceEffect = PlayerLoop.MakeTemplate("ice");
		fx.deathEffect = PlayerLoop.MakeTemplate("death");
		fx.arcaneEffect = PlayerLoop.MakeTemplate("arcane");
		fx.iceBlock = PlayerLoop.MakeTemplate("iceBlock");
		fx.iceExpo = PlayerLoop.MakeTemplate("iceExplosion");
		fx.deathExplo = PlayerLoop.MakeTemplate("deathExplosion");
		fx.holyPop = PlayerLoop.MakeTemplate("holyPop");
		fx.grave = PlayerLoop.MakeTemplate("grave");
		fx.area = PlayerLoop.MakeTemplate("area");
		fx.area.AddComponent<MeshRenderer>();

		// HUD, pop-ups and buttons.
		GameObject root = Build.UIRoot();
		// One plusone template and one plustwo template are shared by all three LabelManagers.
		GameObject plusone = PlayerLoop.MakeTemplate("plusone"), plustwo = PlayerLoop.MakeTemplate("plustwo");
		plusone.AddComponent<UILabel>().text = "+1";
		plustwo.AddComponent<UILabel>().text = "+2";
		LabelManager[] lm = new LabelManager[3];
		string[] names = { "score", "balls", "plus" };
		for (int i = 0; i < 3; i++) {
			lm[i] = Build.Label(names[i], root, "").gameObject.AddComponent<LabelManager>();
			lm[i].plusone = plusone;
			lm[i].plustwo = plustwo;
		}
		gm.scoreLabel = lm[0];
		gm.ballsLabel = lm[1];
		gm.plusLabel = lm[2];
		Build.Label("bonusLabel", Build.Obj("arcadeEffect", root), "");
		// HelpingBg is the only panel built visible here; Loading, PopUp and QuitConfirmation
		// start at alpha 0.
		Build.Panel("HelpingBg", root, 1);
		UIPanel loading = Build.Panel("Loading", root, 0);
		gm.popUp = Build.Panel("PopUp", root, 0);
		GameObject pop = gm.popUp.gameObject;
		Build.Obj("popBg", pop).AddComponent<UITiledSprite>();
		lm[0].otherLabel = Build.Label("popScore", pop, "");
		gm.newRecord = Build.Label("newRecord", pop, "@game_record").gameObject;
		// The three arrays pair by index: replay gets level Game, menu gets MainMenu and
		// challenges gets FirstMenu, each with its caption and the shared Loading panel.
		string[] levels = { "Game", "MainMenu", "FirstMenu" }, texts = { "@menu_play", "@menu_back", "@menu_challenges" }, taps = { "replay", "menu", "challenges" };
		for (int i = 0; i < 3; i++) {
			PopUpButtons b = Build.Tap<PopUpButtons>(taps[i], pop, texts[i]);
			b.level = levels[i];
			b.loading = loading;
		}
		FacebookButton share = Build.Tap<FacebookButton>("share", pop, "@facebook");
		share.loading = loading;
		Build.Obj("shareIcon", pop).AddComponent<OnClickCallClick>().obj = share.gameObject;
		gm.quitConfirmation = Build.Panel("QuitConfirmation", root, 0);
		Build.Label("quitQuestion", gm.quitConfirmation.gameObject, "@game_quit");
		PopUpButtons resume = Build.Tap<PopUpButtons>("resume", gm.quitConfirmation.gameObject, "@game_resume");
		// Resume is not among the scene names in Scenes.Register, and this button, unlike quit,
		// gets no loading panel.
		resume.level = "Resume";
		PopUpButtons quit = Build.Tap<PopUpButtons>("quit", gm.quitConfirmation.gameObject, "@game_leave");
		quit.level = "MainMenu";
		quit.loading = loading;
		Build.Tap<mBackButton>("back", root, "@menu_back");
		Build.Tap<mHelpButton>("help", root, "?").customGuiStyle = new GUIStyle();

		// Small helpers the scene holds: debug label, goal text, a viewport camera over the goal.
		Build.Obj("debug", root).AddComponent<MyDebug>().debugLabel = Build.Label("debugLabel", root, "");
		// The goal text stands at (0, 6, 70), one unit above the crossbar's center.
		Build.Obj("goalText", null, 0, 6, 70).AddComponent<TextMesh>().gameObject.AddComponent<TextManager>();
		GameObject view = Build.Obj("GoalCamera");
		view.AddComponent<Camera>();
		UIViewport vp = view.AddComponent<UIViewport>();
		// The corners are children of the goal: (-6, 2.5) and (6, -2.5) give x -6 to 6 and y 0 to
		// 5, running from the posts' centers up to the crossbar's center height.
		vp.topLeft = Build.Obj("goalTopLeft", goal, -6, 2.5f, 0).transform;
		vp.bottomRight = Build.Obj("goalBottomRight", goal, 6, -2.5f, 0).transform;
	}
}
