// Jobs 10, 11, 12, 16, 17 (interstitials) and 19: the training and arcade games, pause and leave,
// the Facebook share and the small helpers, played with swipes from the ball as the player sees it.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// The managers are looked up on `Camera.main` each time, so after a scene load they are the
	/// new scene's.
	/// </summary>
	static GameManager Gm => Camera.main.GetComponent<GameManager>();
	static TargetAndBonusManager Tb => Camera.main.GetComponent<TargetAndBonusManager>();
	static EffectManager Fx => Camera.main.GetComponent<EffectManager>();
	/// <summary>
	/// The keeper's "animations" child; bonuses change its scale, colliders and whether it is
	/// active.
	/// </summary>
	static Transform Body => Gm.keeper.transform.Find("animations");

	// Menu, then the training or arcade game, past the 3.3 s intro and the camera move.
	static GameManager Play(bool arcade = false) {
		Fresh.Start();
		// The 6 s wait covers the 3.3 s intro and the camera move that follows it.
		Fresh.Do(arcade ? "click arcade" : "click train", "wait 0.1", arcade ? "click arcade_play" : "click train_play", "wait 6");
		return Gm;
	}

	// A swipe starting on the ball where the camera shows it, by (dx, dy) pixels, then some seconds.
	static void Shot(float dx, float dy, float wait = 3) {
		// The ball's world position is projected to the screen so the swipe starts on the ball;
		// positive `dy` is upward on the screen.
		Vector3 b = Camera.main.WorldToScreenPoint(Gm.meBall.transform.position);
		Host.Swipe(b.x, b.y, b.x + dx, b.y + dy);
		Fresh.Do("wait " + wait);
	}

	static string Text(string label) => Fresh.Find<UILabel>(label).text;

	// Targets out of the way and still, so that only the posts are in play.
	static void Park() {
		// With `TargetBehavior` disabled the target stops moving, and at a height of 50 it is out
		// of every shot's path.
		foreach (TargetBehavior t in PlayerLoop.Active<TargetBehavior>()) {
			t.enabled = false;
			t.transform.position = new Vector3(0, 50, 0);
		}
	}

	[Fact]
	public void TrainingIntroThenGoalsSavesAndMisses() {
		Fresh.Start();
		// At 2 s the intro is still running: no ball yet, and the camera is still off to the side.
		Fresh.Do("click train", "wait 0.1", "click train_play", "wait 2");
		Assert.Null(Gm.meBall);
		Assert.True(Camera.main.transform.position.x > 1);
		Fresh.Do("wait 4");
		Assert.Equal(new Vector3(0, 0, 50), Gm.currentSpawn);
		Assert.Equal("ready", Fresh.Find<MeshRenderer>("bar1").material.mainTexture.name);
		// The counter shows 9 with the first ball on the spot.
		Assert.Equal("9", Text("balls"));
		Vector3 b = Camera.main.WorldToScreenPoint(Gm.meBall.transform.position);
		Assert.InRange(b.x, 399, 401);
		Assert.InRange(b.y, 40, 55);
		// A fast straight swipe scores, uses no ball and moves the spawn to (-8, 0, 52).
		Shot(0, 300);
		Assert.Equal("1", Text("score"));
		Assert.Equal("9", Text("balls"));
		Assert.NotNull(GameObject.Find("plusone(Clone)"));
		Assert.Equal(1, Stats.getStatValue(Stats.BUTS));
		Assert.Equal(new Vector3(-8, 0, 52), Gm.currentSpawn);
		// A slow swipe stays low: the keeper stops it and falls as a ragdoll.
		Shot(0, 200);
		Assert.Equal("1", Text("score"));
		Assert.Equal("8", Text("balls"));
		Assert.True(Gm.keeper.GetComponent<KeeperController>().getTouchedByBall);
		Assert.False(Body.Find("pelvis").GetComponent<Rigidbody>().isKinematic);
		// To the side: the keeper dives that way but too late.
		float x = Gm.keeper.transform.position.x;
		// The 4 s wait leaves time for the late dive and the goal.
		Shot(100, 300, 4);
		Assert.Equal("2", Text("score"));
		Assert.True(Gm.keeper.transform.position.x > x + 0.5f);
		// The wide swipe misses and costs a ball.
		Shot(300, 300);
		Assert.Equal("7", Text("balls"));
	}

	[Fact]
	public void PostCrossbarAndCornerGoalsGiveBonusBallsAndTheCornerIsInSlowMotion() {
		// For each case, the game restarts, then frames run until the score changes, recording the
		// lowest time scale and whether the sound was slowed.
		foreach ((float dx, float dy, string stat, string key) in new[] { (200f, 300f, Stats.POTEAU, "poteau"), (150f, 480f, Stats.TRANSVERSALE, "transversal"), (-300f, 450f, Stats.LUCARNES, "lucarne") }) {
			bool corner = key == "lucarne";
			Play();
			Shot(dx, dy, 0);
			float slowest = 1;
			bool quiet = false;
			for (int i = 0; i < 300 && Text("score") == "0"; i++) {
				Host.Frame();
				slowest = Mathf.Min(slowest, Time.timeScale);
				quiet |= GameSoundManager.slow;
			}
			// The post and crossbar give one bonus ball (10 in all), the corner gives two (11).
			Assert.Equal(corner ? "11" : "10", Text("balls"));
			Assert.Equal(1, Stats.getStatValue(stat));
			if (corner) Assert.True(slowest < 0.2f && quiet);
			Assert.NotNull(Fresh.Find<Transform>("plus").Find(corner ? "plustwo(Clone)" : "plusone(Clone)"));
			Assert.Equal(key, Fresh.Find<MeshRenderer>("bar1").material.mainTexture.name);
			Fresh.Do("wait 1");
			// One second later, time runs at full speed again and the physics step is back to
			// 0.02.
			Assert.Equal(1, Time.timeScale);
			Assert.Equal(0.02f, Time.fixedDeltaTime, 4);
		}
	}

	[Fact]
	public void TenBallsThenTheEndSavesStatsPostsGoalsAndShowsAdsTwoGamesInThree() {
		Fresh.Start();
		Team.ID1 = 1;
		Team.ID2 = 2;
		Team.MATCHID = 101;
		Team.ORDER = true;
		StringWriter log = Fresh.Log();
		Fresh.Do("load Game", "wait 4", "key Space", "key Space", "wait 2");
		Assert.True(Gm.newRecord.activeSelf);
		Assert.Equal(2, Stats.getStatValue(Stats.RECORD));
		for (int i = 0; i < 10; i++) {
			Assert.Equal(0, Gm.popUp.alpha);
			Shot(300, 300);
		}
		Assert.True(Gm.popUp.alpha >= 1);
		Assert.Equal("2 goals", Text("popScore"));
		Assert.Equal(1, Stats.getStatValue(Stats.GAMES));
		Assert.Equal(12, Stats.getStatValue(Stats.TOTAL));
		Assert.Equal(1, Stats.getFavoriteTeam());
		Assert.True(Gm.newRecord.activeSelf);
		Assert.Equal(1, Fresh.Count(log, "PlayGames ReportScore 2 "));
		Assert.Equal(1, Fresh.Count(log, "AdMob interstitial ShowBanner"));
		// The goals update is sent on another thread; `Until` waits for it to bring `SCORE1` to
		// 14.
		Fresh.Until(() => Team.SCORE1 == 14);
		Assert.Equal(14, Team.SCORE1);
		// Games two (no ball left) and three (four goals): the third game asks for a rating, no ad.
		Fresh.Do("key Escape");
		Assert.Equal(0, Gm.quitConfirmation.alpha);
		Fresh.Do("click replay");
		// Setting the balls to 0 ends the replayed game without any shot.
		Gm.balls = 0;
		Fresh.Do("wait 4");
		Assert.False(Gm.newRecord.activeSelf);
		// Four goals by Space in the third game, then one shot with no ball left ends it: one
		// rating request and no third ad.
		Fresh.Do("click replay", "wait 4", "key Space", "key Space", "key Space", "key Space", "wait 2");
		Gm.balls = 0;
		Shot(300, 300);
		Assert.Equal(3, Stats.getStatValue(Stats.GAMES));
		Assert.Equal(1, Fresh.Count(log, "RateUs dialog"));
		Assert.Equal(2, Fresh.Count(log, "AdMob interstitial ShowBanner"));
		Assert.Null(GameObject.Find("AndroidRateUsPopUp"));
	}

	[Fact]
	public void ArcadeTargetsSpawnMoveBlinkAndAShotThroughOneTakesItsBonus() {
		Play(true);
		GameObject t = Tb.target;
		Assert.EndsWith("Target(Clone)", t.name);
		// The spawned target sits on layer 8, blinks and moves for 75 frames, and is replaced
		// within 2 s.
		Assert.Equal(8, t.layer);
		Vector3 p = t.transform.position;
		bool shown = false, hidden = false;
		for (int i = 0; i < 75; i++) {
			Host.Frame();
			shown |= t.renderer.enabled;
			hidden |= !t.renderer.enabled;
		}
		Assert.True(shown && hidden);
		Assert.NotEqual(p, t.transform.position);
		Fresh.Do("wait 2");
		Assert.True(t == null);
		Assert.NotNull(Tb.target);
		// The new target held still in the line of a straight shot.
		t = Tb.target;
		t.GetComponent<TargetBehavior>().enabled = false;
		// Held still at (0, 3, 69.5), the target is in the path of a straight shot; running frames
		// until the score changes lets the ball reach it.
		t.transform.position = new Vector3(0, 3, 69.5f);
		Shot(0, 300, 0);
		for (int i = 0; i < 300 && Text("score") == "0"; i++) Host.Frame();
		Assert.True(t == null);
		Assert.Contains(GUI.drawn, d => d.StartsWith("DrawTexture ") && !d.StartsWith("DrawTexture null"));
		Assert.NotNull(GameObject.Find("targetBoom(Clone)"));
		// Behaviours 3 and 4, spawned at the top as the game spawns them, come down no lower than the ground limit.
		foreach (int id in new[] { 3, 4 }) {
			// Each copy is spawned as the game spawns it and runs one frame; then the private
			// `behaviorID` is set by reflection and its lowest height is tracked over 180 frames.
			TargetBehavior b = (UnityEngine.Object.Instantiate(Tb.bigBallTarget, new Vector3(0, 4, 70), Quaternion.Euler(90, 0, 0)) as GameObject).GetComponent<TargetBehavior>();
			Host.Frame();
			typeof(TargetBehavior).GetField("behaviorID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, id);
			float low = 9;
			for (int i = 0; i < 180; i++) {
				Host.Frame();
				low = Mathf.Min(low, b.transform.position.y);
			}
			Assert.InRange(low, b.groundLimit - 0.1f, b.groundLimit);
		}
	}

	[Fact]
	public void EachOfTheTenBonusesTakesEffectOnTheNextBall() {
		GameManager g = Play(true);
		TargetAndBonusManager tb = Tb;
		// The ten bonus targets are placed out of reach, already touched, so the next ball, taken
		// with Space, applies each one in turn.
		GameObject[] targets = { tb.bigBallTarget, tb.smallBallTarget, tb.smallKeeperTarget, tb.bigKeeperTarget, tb.bonus3BallTarget, tb.tripleShotTarget, tb.fireBallTarget, tb.iceBallTarget, tb.arcaneBallTarget, tb.deathBallTarget };
		for (int i = 0; i < 10; i++) {
			int balls = g.balls;
			GameObject t = tb.target = UnityEngine.Object.Instantiate(targets[i], new Vector3(0, 50, 0), Quaternion.identity) as GameObject;
			t.GetComponent<TargetBehavior>().enabled = false;
			t.GetComponent<TargetBehavior>().isTouched = true;
			Fresh.Do("key Space", "wait 0.6");
			Assert.True(t == null);
			// Only the fifth bonus changes the count, adding 3 balls.
			Assert.Equal(i == 4 ? balls + 3 : balls, g.balls);
			if (i < 2) Assert.Equal(i == 0 ? "bigball(Clone)" : "smallball(Clone)", g.meBall.name);
			// The small-keeper bonus scales the body to 1.5 and the big-keeper bonus to 4; the
			// normal scale is 2.5.
			if (i == 2 || i == 3) Assert.Equal(i == 2 ? 1.5f : 4, Body.localScale.x);
			if (i == 5) Assert.True(g.meBall1 != null && g.meBall2 != null && Fx.isTriple);
			if (i == 6) Assert.False(Body.GetComponent<CapsuleCollider>().enabled);
			if (i == 6) Assert.NotNull(g.meBall.transform.Find("fire(Clone)"));
			if (i == 7) Assert.True(Fx.isFrozen && !Fx.isOnFire && Body.GetComponent<CapsuleCollider>().enabled);
			if (i == 8) Assert.True(g.meBall.GetComponent<BallFlickV2>().autoShoot);
			if (i == 9) Assert.True(Fx.isUnholy && !Fx.isSuperSaiyan);
		}
		// Each lasts its turns: after one more ball everything is back to normal.
		Fresh.Do("key Space");
		Assert.Equal("ball(Clone)", g.meBall.name);
		Assert.Equal(2.5f, Body.localScale.x);
		Assert.False(Fx.isUnholy || Fx.isFrozen || Fx.isTriple);
	}

	[Fact]
	public void IceFreezesAndDarkKnocksOutTheKeeperTheBallTouched() {
		Play(true);
		// A spawn time of 1000 keeps new targets from appearing, and `Park` clears the one already
		// there.
		Tb.spawnTime = 1000;
		Fresh.Do("wait 4.5");
		Park();
		// Slow shots into the keeper: ice freezes him for 10 s, then the dark ball knocks him out.
		foreach (GameObject bonus in new[] { Tb.iceBallTarget, Tb.deathBallTarget }) {
			Tb.target = UnityEngine.Object.Instantiate(bonus, new Vector3(0, 50, 0), Quaternion.identity) as GameObject;
			Tb.target.GetComponent<TargetBehavior>().isTouched = true;
			Shot(0, 200);
		}
		Assert.True(Fx.keeperIsFrozen);
		Assert.NotNull(Gm.keeper.transform.Find("iceBlock(Clone)"));
		Assert.False(Body.GetComponent<BoxCollider>().enabled);
		// Nine seconds more end the freeze; the next slow shot, with the dark ball, knocks him out
		// until another 9 s have passed.
		Fresh.Do("wait 9");
		Assert.False(Fx.keeperIsFrozen);
		Assert.True(Body.GetComponent<BoxCollider>().enabled);
		Shot(0, 200);
		Assert.False(Body.gameObject.activeSelf);
		Assert.NotNull(GameObject.Find("grave(Clone)"));
		Fresh.Do("wait 9");
		Assert.True(Body.gameObject.activeSelf);
		Assert.False(Fx.keeperIsDead);
		Assert.NotNull(GameObject.Find("holyPop(Clone)"));
	}

	[Fact]
	public void ThreeBarsHitGiveFourBallsAndTheHelpOverlayPauses() {
		GameManager g = Play(true);
		Tb.spawnTime = 1000;
		Fresh.Do("wait 4.5");
		Park();
		// The right post, the left post, then the crossbar: `nbPotHit` counts each bar hit, and
		// the third hit clears it and gives 4 balls.
		Shot(240, 300);
		Assert.Equal(1, GoalZone.nbPotHit);
		Shot(-240, 300);
		Shot(0, 480, 0);
		for (int i = 0; i < 150 && g.balls < 10; i++) Host.Frame();
		Assert.Equal(0, GoalZone.nbPotHit);
		Assert.Equal(10, g.balls);
		Assert.Equal("+ 4 balls !", Text("bonusLabel"));
		Assert.Equal(Color.green, GoalZone.color);
		// Help stops time and draws its labels and pictures; the ball does not move while it is
		// open, and any touch closes it.
		Fresh.Do("wait 1", "click help");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Label Small keeper", GUI.drawn);
		Assert.Contains(GUI.drawn, d => d.StartsWith("DrawTexture gardien- "));
		Assert.True(Fresh.Find<UIPanel>("HelpingBg").enabled);
		Vector3 ball = g.meBall.transform.position;
		Fresh.Do("wait 1");
		Assert.Equal(ball, g.meBall.transform.position);
		Host.Swipe(100, 100, 100, 100);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Fresh.Find<UIPanel>("HelpingBg").enabled);
		Assert.DoesNotContain("Label Small keeper", GUI.drawn);
		// In training the button is hidden and does nothing.
		Play();
		Fresh.Do("click help");
		Assert.False(Fresh.Find<UISlicedSprite>("help").enabled);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapePausesResumeGoesOnAndTheButtonsLeaveForTheRightMenu() {
		// Quitting after a pause goes back to the menu the game came from and restores the time
		// scale.
		GameManager g = Play();
		Fresh.Do("key Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(1, g.quitConfirmation.alpha);
		Fresh.Do("click resume");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, g.quitConfirmation.alpha);
		Fresh.Do("click back");
		Assert.Equal(1, g.quitConfirmation.alpha);
		Fresh.Do("click quit");
		Assert.Equal("SoloMenu", PlayerLoop.scene);
		Assert.Equal(1, Time.timeScale);
		Play(true);
		Fresh.Do("click back", "click quit");
		Assert.Equal("ArcadeMenu", PlayerLoop.scene);
		// In a challenge the same button leads back to the match.
		Fresh.Start();
		Team.ID1 = 1;
		// Escape is ignored during a challenge's intro; after it, quit goes back to the match
		// screen.
		Fresh.Do("load Game", "key Escape");
		Assert.Equal(1, Time.timeScale);
		Fresh.Do("wait 4", "key Escape", "click quit");
		Assert.Equal("MainMenu", PlayerLoop.scene);
	}

	[Fact]
	public void ShareLogsInOnceThenPostsTheResult() {
		Play();
		StringWriter log = Fresh.Log();
		Fresh.Do("click share");
		Assert.Equal(1, Fresh.Count(log, "Facebook Login"));
		Assert.Equal(1, Fresh.Count(log, "Facebook Post "));
		Assert.Contains("I just played a training session", log.ToString());
		// The share icon posts once more without logging in again; the challenge share, the third
		// post, names both teams.
		Fresh.Do("click shareIcon", "load Game", "wait 0.1");
		Team.ID1 = 1;
		Team.TEAM = "Lions";
		Team.SECONDTEAM = "Eagles";
		Fresh.Do("click share");
		Assert.Equal(1, Fresh.Count(log, "Facebook Login"));
		Assert.Equal(3, Fresh.Count(log, "Facebook Post "));
		Assert.Contains("Lions vs Eagles | I just played for my team", log.ToString());
	}

	[Fact]
	public void HelpersDragDrawDebugTextViewportAndGet() {
		Play();
		// The box is dragged 100 px to the right and stays at the same depth from the camera.
		GameObject box = Build.Obj("box", null, 2, 4, 48);
		box.AddComponent<BoxCollider>();
		box.AddComponent<DragTransform>();
		Vector3 s = Camera.main.WorldToScreenPoint(box.transform.position);
		Host.Swipe(s.x, s.y, s.x + 100, s.y);
		Assert.Equal(s.x + 100, Camera.main.WorldToScreenPoint(box.transform.position).x, 1);
		Assert.Equal(s.z, Camera.main.WorldToScreenPoint(box.transform.position).z, 2);
		GUI.drawn.Clear();
		Drawing.DrawLine(new Vector2(10, 10), new Vector2(10, 30), Color.green, 2);
		// Rotated a quarter turn about its start: 2 wide, 20 long, downwards.
		string[] at = GUI.drawn[0].Split(" at ")[1].Split(',');
		Assert.Equal(new[] { 10.5f, 10, -2, 20 }, Array.ConvertAll(at, v => MathF.Round(float.Parse(v, CultureInfo.InvariantCulture), 2)));
		// After drawing, the GUI matrix is left as identity and the colour as white.
		Assert.Equal(new Vector3(3, 4, 0), GUI.matrix.MultiplyPoint3x4(new Vector3(3, 4, 0)));
		Assert.Equal(Color.white, GUI.color);
		Material m = MotionVectorMaterialFactory.NewMaterial();
		Assert.Equal("Hidden/Motion Vectors", m.shader.name);
		// Every new material shares one shader.
		Assert.Same(m.shader, MotionVectorMaterialFactory.NewMaterial().shader);
		MyDebug.Log("hello");
		Assert.Equal("hello", Text("debugLabel"));
		Assert.Equal(1, Fresh.Find<UILabel>("debugLabel").alpha);
		TextMesh goal = Fresh.Find<TextMesh>("goalText");
		goal.GetComponent<TextManager>().Show();
		Assert.Equal("GOAL", goal.text);
		Fresh.Do("wait 1.1");
		Assert.Equal("", goal.text);
		Rect r = Fresh.Find<Camera>("GoalCamera").rect;
		Assert.True(r.x > 0 && r.y > 0 && r.x + r.width < 1 && r.y + r.height < 1);
		// `GET` returns the body as text: the PNG signature's first byte is not valid text and
		// reads as a replacement character; nothing listens on port 1, so that request gives "".
		Assert.StartsWith("\uFFFDPNG", URL.GET(URL.HOST + "lions.png"));
		Assert.Equal("", URL.GET("http://127.0.0.1:1/none"));
	}
}
