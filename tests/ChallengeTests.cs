/*
 * Each test drives the game as a player would. `Fresh.Start` resets the game's statics and save
 * folder and starts the server on a free port. `Fresh.Do` then runs typed commands such as loads,
 * waits, clicks and keys. The checks read labels, `Team` statics, PlayerPrefs and the captured
 * console log. `Rows` and `Texts` read whichever `ListItem` rows are active on the current screen.
 * `List` brings up the challenge list with its downloads finished. Tests call `Fresh.Settle`
 * before loading another scene or restarting, so flag downloads running on other threads do not
 * land in the next screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

// The challenge screens (list, match, past, top), push notifications and flag downloads, as a player opens them.
public class ChallengeTests {
	/// <summary>
	/// Rows come from `PlayerLoop.Active`, so each check sees only the screen shown now, in the
	/// order that call returns them.
	/// </summary>
	static List<ListItem> Rows() {
		return PlayerLoop.Active<ListItem>();
	}

	/// <summary>
	/// Maps each row to one of its labels: `Texts(r =&gt; r.label_1)` gives the first team's name
	/// and score for every row.
	/// </summary>
	static string[] Texts(Func<ListItem, UILabel> label) {
		return Rows().Select(r => label(r).text).ToArray();
	}

	// The challenge list, loaded and past its splash screen, its flags in.
	static void List() {
		// After 1.1 s the splash is transparent, as the first test shows; `Settle` then runs
		// frames until no flag request is pending.
		Fresh.Do("load FirstMenu", "wait 1.1");
		Fresh.Settle();
	}

	/// <summary>
	/// At 0.5 s the splash is still opaque and there are no rows; by 1.1 s the list is drawn, and a
	/// chosen competition is still chosen after a restart.
	/// </summary>
	[Fact]
	public void ChallengeListShowsMatchesAfterTheSplashAndRemembersTheCompetition() {
		Fresh.Start();
		Fresh.Do("load FirstMenu", "wait 0.5");
		Assert.Equal(1f, Fresh.Find<UITexture>("splashscreen").alpha);
		Assert.Empty(Rows());
		Assert.Null(GameObject.Find("past"));
		Fresh.Do("wait 0.6");
		Assert.Equal(0f, Fresh.Find<UITexture>("splashscreen").alpha);
		Assert.Equal(Color.black, Camera.main.backgroundColor);
		// A label holds the team name in capitals, then a newline, then the score; a two-word name
		// is split over two lines, as in "HARBOUR\nFC\n7".
		Assert.Equal(new[] { "LIONS\n12", "WOLVES\n4", "EAGLES\n0" }, Texts(r => r.label_1));
		Assert.Equal(new[] { "EAGLES\n9", "HARBOUR\nFC\n7", "WOLVES\n0" }, Texts(r => r.label_2));
		// Consecutive rows sit 0.15 world units apart vertically, compared to four decimal places.
		Assert.Equal(0.15f, Rows()[0].transform.position.y - Rows()[1].transform.position.y, 4);
		Assert.NotNull(GameObject.Find("past"));
		Assert.NotNull(GameObject.Find("best"));
		// Turning the carousel left shows the other competition's two matches.
		Fresh.Do("click left", "wait 0.1");
		Assert.Equal(new[] { "FOXES\n3", "VALLEY\nTOWN\n8" }, Texts(r => r.label_1));
		// `OnClick` is sent as a tap would send it, to the Valley Town against Foxes row.
		Rows()[1].SendMessage("OnClick");
		Fresh.Do("wait 0.1");
		Assert.Equal("MainMenu", PlayerLoop.scene);
		Assert.Equal("Valley Town", Team.TEAM);
		Assert.Equal("Foxes", Team.SECONDTEAM);
		// The chosen match fills the `Team` statics: team ids 7 and 5, scores 8 and 2, match 202,
		// and which side is a jersey (`LTYPE1` 1) and which a flag.
		Assert.Equal(new[] { 7, 5, 8, 2, 202, 1, 0 }, new[] { Team.ID1, Team.ID2, Team.SCORE1, Team.SCORE2, Team.MATCHID, Team.LTYPE1, Team.LTYPE2 });
		Assert.Equal("jersey", Team.TAG1);
		Assert.Equal(new object[] { "CC2020", "FFD700" }, Team.COLOR1.ToArray());
		// `Restart` keeps the save folder, so the list reopens on the competition last clicked.
		Fresh.Restart();
		Fresh.Do("load FirstMenu", "wait 1.1");
		Assert.Equal(new[] { "FOXES\n3", "VALLEY\nTOWN\n8" }, Texts(r => r.label_1));
	}

	/// <summary>
	/// A row click records the competition at once, before any frame runs; taps less than 0.2 s
	/// apart are dropped.
	/// </summary>
	[Fact]
	public void CarouselTurnsByButtonsAndKeysAndTheFirstCompetitionIsSaved() {
		Fresh.Start();
		List();
		Rows()[0].SendMessage("OnClick");
		Assert.Equal("north_cup", PlayerPrefs.GetString(FirstMenuManager.lastPref));
		Fresh.Do("wait 0.1");
		// The click loaded MainMenu, so downloads are settled before the list is loaded again.
		Fresh.Settle();
		List();
		// A second tap within 0.2 s is ignored.
		Fresh.Do("click left", "click right");
		Assert.Equal("FOXES\n3", Rows()[0].label_1.text);
		Fresh.Do("wait 0.2", "click right");
		Assert.Equal("LIONS\n12", Rows()[0].label_1.text);
		// The arrow keys turn the carousel just as the buttons do, with the same 0.2 s gap between
		// turns.
		Fresh.Do("wait 0.2", "key RightArrow", "wait 0.1");
		Assert.Equal("FOXES\n3", Rows()[0].label_1.text);
		Fresh.Do("wait 0.2", "key LeftArrow", "wait 0.1");
		Assert.Equal("LIONS\n12", Rows()[0].label_1.text);
	}

	/// <summary>
	/// Starts a server on the URL that `Fresh` chose, fed the sample data without one top-level
	/// section; the caller stops it.
	/// </summary>
	static Microsoft.AspNetCore.Builder.WebApplication Serve(string without) {
		JsonObject data = JsonNode.Parse(File.ReadAllText(Fresh.DataFile())).AsObject();
		data.Remove(without);
		string file = Path.GetTempFileName();
		File.WriteAllText(file, data.ToJsonString());
		var server = GameServer.Start(Fresh.url.TrimEnd('/'), file);
		File.Delete(file);
		return server;
	}

	[Fact]
	public void ServerErrorsAreShownAndMissingSectionsHideTheServices() {
		// With no server listening, the list request fails: the error panel shows `server_error`,
		// and the splash stays up over an empty list.
		Fresh.Start(false);
		Fresh.Do("load FirstMenu", "wait 1.5");
		Assert.Equal(Strings.getString("server_error"), Fresh.Find<UILabel>("errorPanelLabel").text);
		Assert.Equal(1f, Fresh.Find<UIPanel>("errorPanel").alpha);
		Assert.Equal(1f, Fresh.Find<UITexture>("splashscreen").alpha);
		Assert.Empty(Rows());
		// `Start(false)` chose a URL but started nothing there, so this server answers the game's
		// next requests.
		var server = Serve("challenges");
		Fresh.Do("load FirstMenu", "wait 1.1");
		Assert.Equal("no challenges", Fresh.Find<UILabel>("errorPanelLabel").text);
		Assert.Equal(1f, Fresh.Find<UIPanel>("errorPanel").alpha);
		Assert.Empty(Rows());
		server.StopAsync().Wait();
		// Without the past section the list still loads, but the past and top buttons are not
		// created.
		server = Serve("past");
		List();
		server.StopAsync().Wait();
		Assert.Equal(0f, Fresh.Find<UIPanel>("errorPanel").alpha);
		Assert.Equal(3, Rows().Count);
		Assert.Null(GameObject.Find("past"));
		Assert.Null(GameObject.Find("best"));
	}

	/// <summary>
	/// Opening a match shows its teams and scores, then slides the two sides in during the intro.
	/// </summary>
	[Fact]
	public void ChallengeScreenShowsTheMatchPlaysTheIntroAndStartsTheGame() {
		Fresh.Start();
		List();
		Rows()[1].SendMessage("OnClick");
		Fresh.Do("wait 0.1");
		Assert.Equal("WOLVES", Fresh.Find<UILabel>("team0").text);
		Assert.Equal("HARBOUR\nFC", Fresh.Find<UILabel>("team1").text);
		Assert.Equal("4", Fresh.Find<UILabel>("score0").text);
		Assert.Equal("7", Fresh.Find<UILabel>("score1").text);
		Transform side = GameObject.Find("leftSide").transform, vs = GameObject.Find("vs").transform;
		// Before the intro the left side is far off screen and the "vs" sits in front of the
		// camera.
		Assert.True(side.localPosition.x < -500);
		Assert.True(vs.position.z < -1.9f);
		// A play tap during the intro does not leave MainMenu.
		Fresh.Do("click play");
		Assert.Equal("MainMenu", PlayerLoop.scene);
		Fresh.Settle();
		Fresh.Do("wait 4");
		Assert.Equal(-200, side.localPosition.x, 2);
		Assert.Equal(0, vs.position.z, 2);
		UITexture flag = Fresh.Find<UITexture>("logo0"), jersey = Fresh.Find<UITexture>("logo1");
		// The flag texture takes its width from the PNG header; the jersey is drawn by its
		// renderer's material, with the `UITexture` turned off.
		Assert.Equal(4, flag.mainTexture.width);
		Assert.False(jersey.enabled);
		Assert.True(jersey.renderer.enabled);
		Assert.Equal(16, jersey.renderer.material.mainTexture.width);
		Assert.Equal(0.5f, flag.alpha);
		Assert.Equal("Lions fan shop", Fresh.Find<UILabel>("adTitle").text);
		// Splitting on "Scarves" and subtracting one counts the word's occurrences in the ad text.
		Assert.Equal(6, Fresh.Find<UILabel>("adContent").text.Split("Scarves").Length - 1);
		Assert.Equal(1f, Fresh.Find<UISlicedSprite>("topmercato").alpha);
		// Tapping a side selects it: the jersey gives `ORDER` false and full alpha, the flag gives
		// `ORDER` true and leaves the jersey at 0.5.
		Fresh.Do("click logo1");
		Assert.False(Team.ORDER);
		Assert.Equal(1f, jersey.renderer.material.GetFloat("_Alpha"));
		Assert.Equal(1f, Fresh.Find<UISlicedSprite>("play").alpha);
		Fresh.Do("click logo0");
		Assert.True(Team.ORDER);
		Assert.Equal(0.5f, jersey.renderer.material.GetFloat("_Alpha"));
		StringWriter log = Fresh.Log();
		Fresh.Do("click topmercato", "click facebook");
		// The shop and Facebook buttons are checked through the `OpenURL` lines they log.
		Assert.Contains("OpenURL http://127.0.0.1/shop", log.ToString());
		Assert.Contains("OpenURL https://www.facebook.com/examplestudio", log.ToString());
		Fresh.Do("click play");
		Assert.Equal("Game", PlayerLoop.scene);
	}

	[Fact]
	public void PastRowsShowDateAndWinnerColour() {
		Fresh.Start();
		// PastMenu loaded on its own shows no rows; its data comes from loading the list first.
		Fresh.Do("load PastMenu", "wait 0.1");
		Assert.Empty(Rows());
		List();
		Fresh.Do("click past", "wait 0.1");
		Assert.Equal(new[] { "LIONS\n20", "EAGLES\n6" }, Texts(r => r.label_1));
		Assert.Equal(new[] { "Mar\n05", "Feb\n18" }, Texts(r => r.date_label));
		// The winner's label is green at 0.6, the loser's black at half strength: Lions won the
		// first match, and the second team won the other.
		Color green = Color.green * 0.6f, grey = Color.black * 0.5f;
		Assert.Equal(new[] { green, grey }, Rows().Select(r => r.label_1.color));
		Assert.Equal(new[] { grey, green }, Rows().Select(r => r.label_2.color));
		Fresh.Do("click back");
		Assert.Equal("FirstMenu", PlayerLoop.scene);
	}

	[Fact]
	public void TopRowsShowBestTeamOpponentScoreAndFlagOrJersey() {
		Fresh.Start();
		List();
		// The top list shows a flag image for the first row and a jersey drawn by the renderer for
		// the second.
		Fresh.Do("click best", "wait 0.1");
		Fresh.Settle();
		ListItem[] items = Rows().ToArray();
		Assert.Equal(new[] { "LIONS", "VALLEY\nTOWN" }, items.Take(2).Select(r => r.label_1.text));
		Assert.Equal(new[] { "VS BEARS", "VS FOXES" }, items.Take(2).Select(r => r.label_2.text));
		Assert.Equal(new[] { "20", "8" }, items.Take(2).Select(r => r.label_score.text));
		Assert.Equal(8, items[0].flag.GetComponent<UITexture>().mainTexture.width);
		Assert.False(items[1].flag.GetComponent<UITexture>().enabled);
		Assert.True(items[1].flag.renderer.enabled);
		Assert.Equal(16, items[1].flag.renderer.material.mainTexture.width);
	}

	[Fact]
	public void DeviceIsRegisteredAndANotificationOpensItsMatch() {
		// The log is captured before `Start` so that device registration, done on another thread,
		// is recorded; `Until` waits up to 5 s for it.
		StringWriter log = Fresh.Log();
		Fresh.Start();
		Fresh.Until(() => log.ToString().Contains("registerdevice did="));
		Assert.Contains("registerdevice did=registration-", log.ToString());
		// The push payload goes to `AndroidReceiver.onReceive` and opens its match straight away,
		// with the team names in capitals.
		Fresh.Do("send AndroidReceiver onReceive {\"tn1\":\"Bears\",\"tn2\":\"Foxes\",\"team_id_1\":6,\"team_id_2\":5,\"sc1\":3,"
			+ "\"sc2\":5,\"cid\":201,\"fl1\":\"bears\",\"fl2\":\"foxes\",\"select\":1,\"lt1\":0,\"lt2\":0,\"jc2\":\"112233\"}", "wait 0.1");
		Assert.Equal("MainMenu", PlayerLoop.scene);
		Assert.Equal("BEARS", Fresh.Find<UILabel>("team0").text);
		Assert.Equal("5", Fresh.Find<UILabel>("score1").text);
		Assert.Equal(201, Team.MATCHID);
		Fresh.Settle();
		Fresh.Do("wait 3");
		// "select" 1 picks the second team: `ORDER` is false, `SELECT` is reset to -1, and the
		// chosen logo is at full alpha.
		Assert.False(Team.ORDER);
		Assert.Equal(-1, Team.SELECT);
		Assert.Equal(1f, Fresh.Find<UITexture>("logo1").alpha);
		Assert.Equal(0.5f, Fresh.Find<UITexture>("logo0").alpha);
		// A later notification's jersey colours replace the earlier ones.
		Fresh.Do("send AndroidReceiver onReceive {\"tn1\":\"Bears\",\"tn2\":\"Lions\",\"fl2\":\"jersey\",\"lt2\":1,\"jc2\":\"778899DDEEFF\"}", "wait 0.1");
		// Of "jc2", only its first six hex digits are checked, as the jersey's `_ColorA`.
		Assert.Equal(ResourcesManager.HexToColor("778899"), Fresh.Find<UITexture>("logo1").renderer.material.GetColor("_ColorA"));
	}

	[Fact]
	public void CompetitionFlagsDownloadOnceAndApplyOneAtATime() {
		Fresh.Start();
		Fresh.Do("load FirstMenu");
		string[] names = { "center", "joker", "joker2" };
		int[] at = new int[3];
		// Runs up to 399 frames, 5 ms apart, recording for each flag the first frame its texture
		// appears; the loop stops once none is zero.
		for (int f = 1; f < 400 && at.Contains(0); f++) {
			Thread.Sleep(5);
			Host.Frame();
			for (int i = 0; i < 3; i++) {
				UITexture t = Fresh.Find<UITexture>(names[i]);
				if (at[i] == 0 && t != null && t.mainTexture != null) at[i] = f;
			}
		}
		// The north flag and the south flag (both jokers, one download) arrive in different frames.
		Assert.NotEqual(at[0], at[1]);
		// Both joker flags come from one download, so they land in the same frame.
		Assert.Equal(at[1], at[2]);
		// The downloaded flag is cached in the save folder under its competition's name.
		Assert.True(File.Exists(Path.Combine(Fresh.save, "north_cup.png")));
		Fresh.Settle();
		StringWriter log = Fresh.Log();
		Fresh.Restart();
		Fresh.Do("load FirstMenu", "wait 2");
		// After a restart nothing is downloaded; the 16-wide texture is read from the cached file.
		Assert.DoesNotContain("Picture downloaded", log.ToString());
		Assert.Equal(16, Fresh.Find<UITexture>("center").mainTexture.width);
	}
}
