// Jobs 1, 2, 3, 4, 9 and 17: the main, solo and arcade menus, Google Play Games, the stats screen,
// analytics and the Presage request.
using System;
using System.IO;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using Xunit;

public class MenuTests {
	// The cloud slot as a listener reads it.
	class Slot : OnStateLoadedListener {
		/// <summary>
		/// Holds the bytes last handed to OnStateLoaded, so a test can read slot 0 right after
		/// LoadState; it stays null until a load arrives.
		/// </summary>
		public byte[] data;
		public void OnStateLoaded(bool success, int slot, byte[] d) { data = d; }
		/// <summary>
		/// On a conflict the server copy wins, so the test always reads back what the cloud holds.
		/// </summary>
		public byte[] OnStateConflict(int slot, byte[] local, byte[] server) { return server; }
		public void OnStateSaved(bool success, int slot) { }
	}

	/// <summary>
	/// Runs the commands and then checks the scene PlayerLoop reports, so each step both acts and
	/// asserts where it landed.
	/// </summary>
	static void Is(string scene, params string[] commands) {
		Fresh.Do(commands);
		Assert.Equal(scene, PlayerLoop.scene);
	}

	/// <summary>
	/// Reads the shader float _Progress from the named object's material; the menu fill bars and
	/// the stats gauge are all checked through this value.
	/// </summary>
	static float Progress(string name) {
		return GameObject.Find(name).renderer.material.GetFloat("_Progress");
	}

	[Fact]
	public void MenuButtonsOpenTheirScenesAndBackGoesBack() {
		Fresh.Start();
		Is("SoloMenu", "click train");
		Assert.False(VeryFirstMenuManager.arcadeMode);
		Is("Menu", "wait 0.1", "click back");
		Is("ArcadeMenu", "wait 0.1", "click arcade");
		Assert.True(VeryFirstMenuManager.arcadeMode);
		Is("Menu", "wait 0.1", "key Escape");
		Is("Stats", "wait 0.1", "click stats");
		Is("Menu", "wait 0.1", "click back");
		// The challenges button leads to FirstMenu and clears the arcadeMode flag that the arcade
		// button set.
		Is("FirstMenu", "wait 0.1", "click challenges");
		Assert.False(VeryFirstMenuManager.arcadeMode);
		Is("Menu", "load Menu", "wait 0.1");
		// An androidMessage sent to MainCamera opens SoloMenu, whatever its text.
		Is("SoloMenu", "send MainCamera androidMessage any text");
		// ID1 is set to 3 first, so the later assertion shows that starting a training game resets
		// it to -1.
		Team.ID1 = 3;
		Is("Game", "wait 0.1", "click train_play");
		Assert.Equal(-1, Team.ID1);
		Is("ArcadeMenu", "load Menu", "wait 0.1", "click arcade", "wait 0.1");
		// The Bonus panel is fetched while the arcade menu is up, because it is checked after the
		// Game scene has loaded.
		UIPanel bonus = Fresh.Find<UIPanel>("Bonus");
		Is("Game", "click arcade_play");
		Assert.False(bonus.enabled);
		// Escape on the main menu quits instead of changing scene.
		Is("Menu", "load Menu", "wait 0.1", "key Escape");
		Assert.True(PlayerLoop.quit);
	}

	/// <summary>
	/// After a sign-out, restarts 1 to 4 stay disconnected and only the fifth start connects on its
	/// own again.
	/// </summary>
	[Fact]
	public void SignOutBacksOffFourStartsAndTogglesTheButtons() {
		Fresh.Start();
		Fresh.Do("wait 0.1");
		Assert.True(GooglePlayGamesManager.CONNECTED);
		Assert.Null(GameObject.Find("signin"));
		Fresh.Do("click signout", "wait 0.1");
		Assert.False(GooglePlayGamesManager.CONNECTED);
		Assert.NotNull(GameObject.Find("signin"));
		Assert.Null(GameObject.Find("signout"));
		for (int i = 1; i <= 5; i++) {
			Fresh.Restart();
			Fresh.Do("wait 0.1");
			Assert.Equal(i == 5, GooglePlayGamesManager.CONNECTED);
		}
		Assert.NotNull(GameObject.Find("signout"));
		Fresh.Do("click signout", "wait 0.1", "click signin", "wait 0.1");
		Assert.True(GooglePlayGamesManager.CONNECTED);
		Assert.Null(GameObject.Find("signin"));
		// Signed in by hand after a backed-off start: the cloud save is loaded and kept.
		Fresh.Do("click signout");
		Fresh.Restart();
		// The log is taken after the restart, so only calls made after that restart are matched.
		StringWriter log = Fresh.Log();
		Fresh.Do("wait 0.1", "click signin", "wait 0.1");
		// Changing a stat after the manual sign-in is expected to write slot 0 back, seen as
		// UpdateState 0.
		Stats.incStat(Stats.GAMES, 1);
		Assert.Contains("PlayGames LoadState 0", log.ToString());
		Assert.Contains("PlayGames UpdateState 0", log.ToString());
	}

	[Fact]
	public void PlayGamesShowsReportsTiersPostsScoreAndKeepsStatsInTheCloud() {
		Fresh.Start();
		Fresh.Do("wait 0.1");
		StringWriter log = Fresh.Log();
		Fresh.Do("click achievements", "click leaderboard");
		Assert.Contains("ShowAchievementsUI", log.ToString());
		Assert.Contains("ShowLeaderboardUI YOUR_LEADERBOARD_ID_BEST_SCORE", log.ToString());
		// BUTS crosses 100 through incStat from 99, then 250 through setStat 300, but never
		// reaches 1000, so exactly two goal achievements are reported, once each.
		Stats.setStat(Stats.BUTS, 99);
		Stats.incStat(Stats.BUTS, 1);
		Stats.setStat(Stats.BUTS, 300);
		// Posts and crossbars count together: 5 + 6 passes 10.
		Stats.setStat(Stats.TRANSVERSALE, 5);
		Stats.setStat(Stats.POTEAU, 6);
		GooglePlayGamesManager.postScore(42);
		Assert.Equal(1, Fresh.Count(log, "ID_100_GOALS"));
		Assert.Equal(1, Fresh.Count(log, "ID_250_GOALS"));
		Assert.Equal(0, Fresh.Count(log, "ID_1000_GOALS"));
		Assert.Equal(1, Fresh.Count(log, "ID_10_POSTS"));
		Assert.Contains("ReportScore 42 YOUR_LEADERBOARD_ID_BEST_SCORE", log.ToString());
		// Saved to slot 0, also after the menu is left.
		Fresh.Do("click train", "wait 0.1");
		Stats.incStat(Stats.GAMES, 1);
		// Social.Active is cast to PlayGamesPlatform so the test can read and overwrite slot 0
		// directly.
		PlayGamesPlatform cloud = (PlayGamesPlatform)Social.Active;
		Slot slot = new Slot();
		cloud.LoadState(0, slot);
		// The save is UTF-16 text with rows of key, label, value and unit separated by pipes.
		string saved = Encoding.Unicode.GetString(slot.data);
		Assert.Contains("buts|Buts marqués|300|buts", saved);
		Assert.Contains("games|Parties jouées|1|parties", saved);
		// A higher cloud value is loaded on the next menu start; ten bytes or fewer are no save.
		cloud.UpdateState(0, Encoding.Unicode.GetBytes(saved.Replace("|300|", "|500|")), slot);
		Fresh.Do("load Menu", "wait 0.1");
		Assert.Equal(500, Stats.getStatValue(Stats.BUTS));
		// A 10-byte state counts as no save, so the local 500 must survive in PlayerPrefs.
		cloud.UpdateState(0, new byte[10], slot);
		Fresh.Do("load Menu", "wait 0.1");
		Assert.Contains("buts|Buts marqués|500|", PlayerPrefs.GetString("stats"));
		// Signed out, nothing is reported or posted.
		Fresh.Do("click signout");
		Stats.setStat(Stats.BUTS, 1000);
		GooglePlayGamesManager.postScore(50);
		// Both counts are summed, so one zero shows that neither the achievement nor the score
		// went out.
		Assert.Equal(0, Fresh.Count(log, "ID_1000_GOALS") + Fresh.Count(log, "ReportScore 50"));
	}

	[Fact]
	public void SoloMenuFillsTowardTheBestStreakAndLightsCups() {
		foreach (int best in new[] { 30, 10, 250 }) {
			Fresh.Start();
			Stats.setStat(Stats.RECORD, best);
			Fresh.Do("click train", "wait 4");
			Assert.Equal(best.ToString(), Fresh.Find<UILabel>("score").text);
			Assert.Equal("10 25 100 200", string.Join(" ", PlayerLoop.Active<Cup>().ConvertAll(c => c.value.text)));
			string lit = string.Join("", PlayerLoop.Active<Cup>().ConvertAll(c => c.sprite.alpha == 1 ? "1" : "0"));
			// A record of 10 equals the first cup yet lights none, so a cup lights only when the
			// record is above its value.
			Assert.Equal(best == 30 ? "1100" : best == 10 ? "0000" : "1111", lit);
			// 30 passes 10 and 25: 0.33 + (30-25)/75 × 0.33 + 0.05 ≈ 0.40; 10 passes nothing; 250 all.
			float target = best == 30 ? 0.402f : best == 10 ? 0 : 1.04f;
			Assert.InRange(Progress("progressBar"), target, target + 0.021f);
		}
	}

	[Fact]
	public void ArcadeMenuCountsGoalsAndUnlocksBonuses() {
		foreach (int goals in new[] { 100, 0, 300 }) {
			Fresh.Start();
			Stats.setStat(Stats.BUTS, goals);
			Fresh.Do("click arcade", "wait 4");
			Assert.Equal(goals.ToString(), Fresh.Find<UILabel>("score").text);
			// nbBonusUp counts unlocked bonuses: 2 at 100 goals (past 30 and 80), none at 0, all 4
			// at 300.
			Assert.Equal(goals == 100 ? 2 : goals == 0 ? 0 : 4, ArcadeMenuManager.nbBonusUp);
			Assert.Equal("30 80 150 250", string.Join(" ", PlayerLoop.Active<Bonus>().ConvertAll(b => b.value.text)));
			string lit = string.Join("", PlayerLoop.Active<Bonus>().ConvertAll(b => b.sprite.alpha == 1 ? "1" : "0"));
			Assert.Equal(goals == 100 ? "1100" : goals == 0 ? "0000" : "1111", lit);
			// 100 goals: 0.33 + (100-80)/70 × 0.33 + 0.05 ≈ 0.47.
			float target = goals == 100 ? 0.474f : goals == 0 ? 0 : 1.04f;
			// The bar may sit up to 0.021 above the hand-worked target.
			Assert.InRange(Progress("progressBar"), target, target + 0.021f);
		}
	}

	[Fact]
	public void StatsScreenShowsGoalsMissesPercentagesAndGauge() {
		Fresh.Start();
		Stats.setStat(Stats.BUTS, 3);
		Stats.setStat(Stats.TOTAL, 12);
		Stats.setStat(Stats.POTEAU, 1);
		Stats.setStat(Stats.TRANSVERSALE, 2);
		Fresh.Do("click stats", "wait 0.5");
		// The gauge is sampled at 0.5 s, mid-animation, and again after 2 s in all: 40 to 60
		// midway, 90 to 94 once settled.
		float half = Progress("gauge");
		Fresh.Do("wait 1.5");
		string shown = "";
		foreach (ItemStat s in PlayerLoop.Active<ItemStat>()) shown += s.value.text + ";";
		// With 3 goals of 12 shots, misses are 12 − 3 = 9 and the last ratio is 3/12 = 25 %;
		// percentages are cut rather than rounded, as 66 % shows.
		Assert.Equal("3;9;33 %;66 %;0 %;25 %;", shown);
		Assert.InRange(half, 40, 60);
		Assert.InRange(Progress("gauge"), 90, 94);
		// No shot yet: every percentage is 0 % and the gauge stays at 0.
		Fresh.Start();
		Fresh.Do("click stats", "wait 1");
		Assert.Equal("0 %", Fresh.Find<ItemStat>("ratio").value.text);
		Assert.Equal("0 %", Fresh.Find<ItemStat>("poteau").value.text);
		Assert.Equal(0, Progress("gauge"));
	}

	[Fact]
	public void AnalyticsGetScreensAndEventsAndPresageIsAsked() {
		// The log starts before Fresh.Start, so start-up calls such as StartTracking and the
		// Presage request are captured.
		StringWriter log = Fresh.Log();
		Fresh.Start();
		Fresh.Do("click achievements", "click arcade", "wait 0.1", "key Escape", "wait 0.1", "click stats", "wait 0.1");
		string s = log.ToString();
		Assert.Contains("Analytics StartTracking", s);
		Assert.Contains("Analytics SendEvent GoogleGameServices Achievements Menu", s);
		Assert.Contains("Analytics SendView ArcadeMenu", s);
		Assert.Contains("Analytics SendView Stats", s);
		// An interstitial is requested, and the test expects the not-found handler to run.
		Assert.Contains("WPresage AdToServe interstitial", s);
		Assert.Contains("onAdNotFoundHandler", s);
	}
}
