using System.Collections;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Localisation, stats storage and the server-backed helpers, through the game's own code.
public class CoreTests {
	[Fact]
	public void LabelsUnderARootAreTranslatedWithEnglishFallback() {
		Fresh.Start(false);
		Application.systemLanguage = SystemLanguage.French;
		GameObject root = Build.UIRoot();
		UILabel key = Build.Label("key", root, "@goals");
		UILabel plain = Build.Label("plain", root, "Goals");
		Fresh.Do("wait 0.1");
		Assert.Equal("goals", key.text);
		Assert.Equal("Goals", plain.text);
		Assert.Equal("", Strings.getString("goals", "French"));
	}

	[Fact]
	public void StatsStartAtDefaultsAndSurviveARestart() {
		Fresh.Start(false);
		Assert.Equal(0, Stats.getStatValue(Stats.BUTS));
		Assert.Equal("Buts marqués", Stats.getItem(Stats.BUTS).displayName);
		Assert.Equal(-1, Stats.getFavoriteTeam());
		Stats.newGame(4, 2);
		Stats.incStat(Stats.BUTS, 3);
		Stats.incStat(Stats.BUTS, 2);
		Fresh.Restart();
		Assert.Equal(5, Stats.getStatValue(Stats.BUTS));
		Assert.Equal(0, Stats.getStatValue(Stats.RECORD));
		Assert.Equal(4, Stats.getFavoriteTeam());
	}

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
	public void AdAndGoalsComeFromTheServer() {
		Fresh.Start();
		CustomAd.updateAd();
		Fresh.Until(() => CustomAd.TITLE.Length > 0);
		Assert.Equal("Lions fan shop", CustomAd.TITLE);
		Assert.StartsWith("http://127.0.0.1", CustomAd.AURL);
		Assert.Contains("Lions", CustomAd.CONTENT);
		URL.POST(URL.HOST + "index.php/kickchallenge/updategoals", "cid=101&tea=1&goa=3");
		Assert.Equal(15, Team.SCORE1);
		Assert.Equal(9, Team.SCORE2);
		Assert.Contains("KO", URL.POST(URL.HOST + "index.php/kickchallenge/updategoals", "cid=999&tea=1&goa=3"));
		Assert.Equal(15, Team.SCORE1);
	}

	[Fact]
	public void FlagsAreDownloadedOnceThenServedFromTheCache() {
		Fresh.Start();
		Build.Obj("resources").AddComponent<ResourcesManager>();
		UITexture first = Build.Obj("first").AddComponent<UITexture>();
		ResourcesManager.setTextureAsync(first, URL.getUrlFromFlag("lions"));
		for (int i = 0; i < 100 && first.mainTexture == null; i++) { Thread.Sleep(20); Host.Frame(); }
		Assert.Equal(8, first.mainTexture.width);
		Assert.True(System.IO.File.Exists(Fresh.save + "/lions.png"));
		Fresh.StopServer();
		UITexture second = Build.Obj("second").AddComponent<UITexture>();
		ResourcesManager.setTextureAsync(second, URL.getUrlFromFlag("lions"));
		Fresh.Do("wait 1");
		Assert.Equal(8, second.mainTexture.height);
	}

	[Fact]
	public void APostToAServerThatIsDownIsEmpty() {
		Fresh.Start(false);
		Assert.Equal("", URL.POST(URL.HOST + "index.php/kickchallenge/getad", "te1=&te2=&te3="));
	}
}
