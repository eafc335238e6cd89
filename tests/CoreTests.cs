/*
 * Runs the game's own code with no menus clicked. Localisation falls back to English. Stats are
 * saved in PlayerPrefs, merged with another save, and survive `Restart`. The URL helper leaves
 * scores alone on a refused update, reads a chunked response to its end, and returns an empty
 * string when the server is gone. `Fresh.Start(false)` is enough where no server is needed.
 */
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using Xunit;

// Localisation, stats storage and the server helper's failures, through the game's own code.
public class CoreTests {
	/// <summary>
	/// There are no French strings, so the training label falls back to its English text.
	/// </summary>
	[Fact]
	public void MenuLabelsFallBackToEnglishForALanguageTheStringsLack() {
		Fresh.Start(false);
		Application.systemLanguage = SystemLanguage.French;
		Fresh.Do("load Menu", "wait 0.1");
		Assert.Equal("Training", Fresh.Find<UILabel>("trainText").text);
	}

	[Fact]
	public void StatsStartAtDefaultsAndSurviveARestart() {
		Fresh.Start(false);
		Assert.Equal(0, Stats.getStatValue(Stats.BUTS));
		Assert.Equal("Buts marqués", Stats.getItem(Stats.BUTS).displayName);
		Assert.Equal(-1, Stats.getFavoriteTeam());
		// One game for team 4 makes it the favourite.
		Stats.newGame(4, 2);
		Stats.incStat(Stats.BUTS, 3);
		Stats.incStat(Stats.BUTS, 2);
		Fresh.Restart();
		Assert.Equal(5, Stats.getStatValue(Stats.BUTS));
		Assert.Equal(0, Stats.getStatValue(Stats.RECORD));
		Assert.Equal(4, Stats.getFavoriteTeam());
		// A save that holds no post or crossbar count: they are left out, the goals still saved.
		PlayerPrefs.SetString(Stats.KEY, "buts|Buts|5|buts\n@");
		Fresh.Restart();
		Stats.incStat(Stats.POTEAU, 1);
		Stats.setStat(Stats.TRANSVERSALE, 2);
		Stats.incStat(Stats.BUTS, 1);
		// The goals line is saved as 6 (5 + 1), still first and still followed by "@", with the
		// post and crossbar counts set.
		Assert.StartsWith("buts|Buts|6|buts\n@", PlayerPrefs.GetString(Stats.KEY));
	}

	/// <summary>
	/// Loading a save that has goals at 3 keeps the 7 already counted, and takes the 40 total it
	/// lacks; two games for team 3 then make team 3 the favourite over the saved team 4.
	/// </summary>
	[Fact]
	public void MergeKeepsTheHigherValueAndTeamTotalsPickTheFavourite() {
		Fresh.Start(false);
		Stats.setStat(Stats.BUTS, 7);
		Stats.save("buts|Buts|3|buts\ntotal|Ballons|40|ballons\n@4|9\n");
		Stats.load();
		Assert.Equal(7, Stats.getStatValue(Stats.BUTS));
		Assert.Equal(40, Stats.getStatValue(Stats.TOTAL));
		Assert.Equal(4, Stats.getFavoriteTeam());
		Stats.newGame(3, 5);
		Stats.newGame(3, 5);
		Assert.Equal(3, Stats.getFavoriteTeam());
	}

	[Fact]
	public void AGoalsUpdateTheServerRefusesLeavesTheScoresAndADeadServerAnswersNothing() {
		Fresh.Start();
		Team.SCORE1 = 15;
		Team.SCORE2 = 9;
		// The server refuses match 999, so `SCORE1` and `SCORE2` keep their values.
		URL.POST(URL.HOST + "index.php/kickchallenge/updategoals", "cid=999&tea=1&goa=3");
		Assert.Equal(new[] { 15, 9 }, new[] { Team.SCORE1, Team.SCORE2 });
		// A flag sent in chunks, with no length, is read to its end.
		string at = "http://127.0.0.1:" + Fresh.FreePort();
		WebApplication chunks = WebApplication.Create();
		chunks.Urls.Add(at);
		chunks.MapGet("/{name}.png", async (HttpContext c) => { await c.Response.WriteAsync("PNG"); await c.Response.Body.FlushAsync(); await c.Response.WriteAsync("DATA"); });
		chunks.StartAsync().Wait();
		// The chunked server is set as the default proxy, so the request for the flag's URL
		// reaches it whatever the host.
		WebRequest.DefaultWebProxy = new WebProxy(at);
		Assert.Equal("PNGDATA", Encoding.ASCII.GetString(URL.GETBYTE(URL.getUrlFromFlag("lions"))));
		chunks.StopAsync().Wait();
		// With the game server stopped, the POST returns an empty string.
		Fresh.StopServer();
		Assert.Equal("", URL.POST(URL.HOST + "index.php/kickchallenge/getad", "te1=&te2=&te3="));
	}
}
