/*
 * Connects the game to Google Play Games: sign-in with a retry throttle, achievements unlocked
 * when a stat crosses tier thresholds, a best-score leaderboard, and a cloud save in slot 0 that
 * is loaded into Stats. Its state is static, so the static entry points work from any scene. Every
 * cloud and report call is skipped while CONNECTED is false, and the save path also needs an
 * instance set by Start or the sign-in callback.
 */
using UnityEngine;
using System.Collections;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Multiplayer;

using System;

public class GooglePlayGamesManager : MonoBehaviour, OnStateLoadedListener
{
	/// <summary>
	/// achievements maps internal keys, the leaderboard included, to platform IDs.
	/// achievementsValues maps a Stats key to its four ascending tier thresholds, whose numbers
	/// also appear in those internal keys.
	/// </summary>
	private static Hashtable achievements = new Hashtable();
	private static Hashtable achievementsValues = new Hashtable();

	private static GooglePlayGamesManager instance = null;

	public static bool CONNECTED = false;

	public static string PLAY_TRY = "google_play_try";
	/// <summary>
	/// Number of starts skipped after a failed or signed-out session before sign-in is tried again.
	/// </summary>
	private int tries = 4;
	// Use this for initialization
	void Start () {
		setHashtable();
		if(!Team.isGooglePlay()) return;
		Stats.load();
		GooglePlayGames.PlayGamesPlatform.Activate();
		if(Social.localUser.authenticated){
			CONNECTED = true;
		}
		if(CONNECTED){
			if(instance == null) instance = this;
			getSave();
		}

		// After a failure stores 0, the next starts read 0 to 3, bump the counter and return, so
		// four starts skip sign-in and the fifth attempts it. With no key stored, sign-in
		// proceeds.
		if(PlayerPrefs.HasKey(PLAY_TRY)){
			int i = PlayerPrefs.GetInt(PLAY_TRY);
			if(i < tries){
				PlayerPrefs.SetInt(PLAY_TRY, i+1);
				return;
			}
		}
		Debug.Log("hello");
		// instance is set on the start that attempts sign-in, or one that starts signed in with no
		// live instance. The sign-in callback and setSave need it to reach the cloud save.
		if(instance!=null || CONNECTED) return;
		Debug.Log("HELLO 2");
		instance = this;


		PlayGamesPlatform.DebugLogEnabled = true;

		SignIn();
	}
	public static void SignIn(){
		if(PlayerPrefs.HasKey(PLAY_TRY)){
			PlayerPrefs.DeleteKey(PLAY_TRY);
		}
		if(Team.isGooglePlay()){
			Social.localUser.Authenticate((bool success) => {
				if(success){
					CONNECTED = true;
					if(instance == null) instance = FindObjectOfType<GooglePlayGamesManager>();
					if(instance != null)
						instance.getSave();
				}else{
					PlayerPrefs.SetInt(PLAY_TRY, 0);
				}
			});
		}
	}
	public static void SignOut(){
		if(CONNECTED){
			((PlayGamesPlatform) Social.Active).SignOut();
		}
		PlayerPrefs.SetInt(PLAY_TRY, 0);
		CONNECTED = false;
		
	}
	private void setHashtable(){
		// The tables are static, so filling them once stops later Starts from adding duplicate
		// keys, which Hashtable.Add rejects.
		if(achievements.Count > 0)return;

		achievements.Add("achievement_100_goals","YOUR_ACHIEVEMENT_ID_100_GOALS");
		achievements.Add("achievement_250_goals","YOUR_ACHIEVEMENT_ID_250_GOALS");
		achievements.Add("achievement_1000_goals","YOUR_ACHIEVEMENT_ID_1000_GOALS");
		achievements.Add("achievement_2000_goals","YOUR_ACHIEVEMENT_ID_2000_GOALS");

		achievementsValues.Add(Stats.BUTS, new int[]{100,250,1000,2000});

		achievements.Add("achievement_20_sessions","YOUR_ACHIEVEMENT_ID_20_SESSIONS");
		achievements.Add("achievement_50_sessions","YOUR_ACHIEVEMENT_ID_50_SESSIONS");
		achievements.Add("achievement_100_sessions","YOUR_ACHIEVEMENT_ID_100_SESSIONS");
		achievements.Add("achievement_200_sessions","YOUR_ACHIEVEMENT_ID_200_SESSIONS");

		achievementsValues.Add(Stats.GAMES, new int[]{20,50,100,200});

		achievements.Add("achievement_best_streak_over_10","YOUR_ACHIEVEMENT_ID_STREAK_10");
		achievements.Add("achievement_best_streak_over_25","YOUR_ACHIEVEMENT_ID_STREAK_25");
		achievements.Add("achievement_best_streak_over_100","YOUR_ACHIEVEMENT_ID_STREAK_100");
		achievements.Add("achievement_best_streak_over_200","YOUR_ACHIEVEMENT_ID_STREAK_200");

		achievementsValues.Add(Stats.RECORD, new int[]{10,25,100,200});

		achievements.Add("achievement_10_posts","YOUR_ACHIEVEMENT_ID_10_POSTS");
		achievements.Add("achievement_25_posts","YOUR_ACHIEVEMENT_ID_25_POSTS");
		achievements.Add("achievement_100_posts","YOUR_ACHIEVEMENT_ID_100_POSTS");
		achievements.Add("achievement_200_posts","YOUR_ACHIEVEMENT_ID_200_POSTS");

		achievementsValues.Add(Stats.POTEAU, new int[]{10,25,100,200});

		achievements.Add("achievement_10_top_corners","YOUR_ACHIEVEMENT_ID_10_TOP_CORNERS");
		achievements.Add("achievement_20_top_corners","YOUR_ACHIEVEMENT_ID_20_TOP_CORNERS");
		achievements.Add("achievement_100_top_corners","YOUR_ACHIEVEMENT_ID_100_TOP_CORNERS");
		achievements.Add("achievement_200_top_corners","YOUR_ACHIEVEMENT_ID_200_TOP_CORNERS");

		achievementsValues.Add(Stats.LUCARNES, new int[]{10,20,100,200});

		achievements.Add("leaderboard_best_score","YOUR_LEADERBOARD_ID_BEST_SCORE");
	}
	// Update is called once per frame
	void Update () {
	
	}
	private int value_from_string(){
		return 0;
	}
	/// <summary>
	/// Ignores calls where the value did not rise. Example: goals going from 240 to 260 walk past
	/// 100 and 250, so j ends at 1; tier 250 is newly crossed and achievement_250_goals is
	/// reported. A value below the first tier leaves j at -1 and reports nothing, and an unknown
	/// type leaves s_achievement empty.
	/// </summary>
	public static void setValue(string type, int oldvalue, int value){
		if(!Team.isGooglePlay()) return;
		if(value <= oldvalue){
			return;
		}
		Debug.Log(type + " old value: "+oldvalue + " "+value);
		string s_achievement = string.Empty;
		int[] tiers = new int[1];
		if(type.Equals(Stats.BUTS)){
		      s_achievement = "achievement_@_goals";
			tiers = (int[])achievementsValues[Stats.BUTS];
		}else if(type.Equals(Stats.GAMES)){
			s_achievement = "achievement_@_sessions";
			tiers = (int[])achievementsValues[Stats.GAMES];
		}else if(type.Equals(Stats.RECORD)){
			Debug.Log ("record");
			tiers = (int[])achievementsValues[Stats.RECORD];
			Debug.Log(tiers.ToString());
			s_achievement = "achievement_best_streak_over_@";
		}else if(type.Equals(Stats.TRANSVERSALE) || type.Equals(Stats.POTEAU)){
			tiers = (int[])achievementsValues[Stats.POTEAU];
			s_achievement = "achievement_@_posts";
		}else if(type.Equals(Stats.LUCARNES)){
			tiers = (int[])achievementsValues[Stats.LUCARNES];
			s_achievement = "achievement_@_top_corners";
		}

		if(s_achievement.Length > 0){
			Debug.Log(s_achievement);
			int j = 0;
			while(j < tiers.Length && value >= tiers[j]){
				j = j+1;
			}
			j--;
			Debug.Log("idx found");
			if(j >= 0 && j < tiers.Length){
				Debug.Log("idx ok");
				bool isOk = false;
				// An oldvalue of -1 reports every tier already reached, not just the highest.
				if(oldvalue == -1) {
					Debug.Log("GETTING THE ACHIEVEMENTS");
					for(int k=0;k<=j;k++){
						string achievement = s_achievement.Replace("@",tiers[k].ToString());
						Debug.Log(achievement);
						setAchievement(achievement);
					}
					return;
				}
				// The lowest tier is reported whenever the value sits in its range and rose,
				// whatever oldvalue was.
				if(j == 0) {
					isOk = true;
				}
				if(!isOk && value >= tiers[j] && oldvalue <  tiers[j]){
					isOk = true;
				}
				Debug.Log("ok? "+isOk);
				if(isOk){
					string achievement = s_achievement.Replace("@",tiers[j].ToString());
					Debug.Log(achievement);
					setAchievement(achievement);
				}
			}
		}
			
	}

	/// <summary>
	/// Reporting 100 percent progress unlocks the achievement whose platform ID the key maps to;
	/// the result is ignored.
	/// </summary>
	private static void setAchievement(string key){
		if(CONNECTED)
		Social.ReportProgress((string)achievements[key], 100.0f, (bool success)=>{

		});
	}

	public static void postScore(int score){
		if(CONNECTED)
			setLeaderboard(score);
	}

	private static void setLeaderboard(int value){

		if(CONNECTED)
			Social.ReportScore(value, (string)achievements["leaderboard_best_score"], (bool success) => {
			});

	}

	/// <summary>
	/// Copies the raw UTF-16 code units, two bytes per char in machine byte order. GetString is its
	/// inverse, so a saved string round-trips through this pair.
	/// </summary>
	private static byte[] GetBytes(string str)
	{
		byte[] bytes = new byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}
	
	private static string GetString(byte[] bytes)
	{
		char[] chars = new char[bytes.Length / sizeof(char)];
		System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
		return new string(chars);
	}

	public void getSave(){
		int slot = 0;
		if(CONNECTED)
		((PlayGamesPlatform) Social.Active).LoadState(slot, this);
	}
	public void OnStateLoaded(bool success, int slot, byte[] data)
	{
		// Cloud data of 10 bytes or fewer is treated as empty, and the local stats are loaded
		// instead; otherwise the cloud data overwrites the local save before reloading.
		if (success && data != null && data.Length > 10) {
			Stats.save(GetString (data));
			Stats.load();
		}
		else {
			Stats.load();
		}
	}
	/// <summary>
	/// A slot conflict always resolves to the server copy, dropping local changes.
	/// </summary>
	public byte[] OnStateConflict(int slot, byte[] local, byte[] server) {
		return server;
	}

	private void pSetSave(string s){
		byte[] data = GetBytes(s);
		int slot = 0;
		if(CONNECTED)
		((PlayGamesPlatform) Social.Active).UpdateState(slot, data, this);
	}
	/// <summary>
	/// Ignored unless signed in and an instance registered in Start or by the sign-in.
	/// </summary>
	public static void setSave(string s){
		if(CONNECTED && null != instance){
			instance.pSetSave(s);
		}
	}
	public void OnStateSaved(bool success, int slot) {
	}

	public static void ShowAchievements(){

		if(CONNECTED){
			Social.ShowAchievementsUI();
		}
	}
	/// <summary>
	/// The leaderboard ID is kept in the achievements table under its own key.
	/// </summary>
	public static void ShowLeaderboard(){
		
		if(CONNECTED){
			((PlayGamesPlatform) Social.Active).ShowLeaderboardUI((string)achievements["leaderboard_best_score"]);
		}
	}
}
