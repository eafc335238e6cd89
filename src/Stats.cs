/*
 * Keeps named counters and per-team score totals in two static hashtables. Both are serialized to
 * one string that is saved in PlayerPrefs under "stats" and also passed to GooglePlayGamesManager.
 * Stat lines "key|displayName|value|unit" come first, then "@", then team lines "teamId|score".
 * Missing or too-short data falls back to firstTime defaults. setStat and incStat save after every
 * change and report the old and new values to Google Play, where POTEAU and TRANSVERSALE are
 * reported as their sum.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Text;

public class Stats : MonoBehaviour {
	public class Stat
	{
		public string key;
		public string displayName;
		public int value;
		public string unit;
	};

	public static string KEY = "stats";
	public static string GAMES = "games";
	public static string RECORD = "record";
	public static string BUTS = "buts";
	public static string TOTAL = "total";
	public static string LUCARNES = "lucarnes";
	public static string POTEAU = "poteau";
	public static string TRANSVERSALE = "transversale";
	public static string POTEAU_BARRE_FAIL = "poteaubarrefail";

	/// <summary>
	/// map links a stat key to its Stat; teams links a team id string to its accumulated score,
	/// also stored as a string.
	/// </summary>
	private static Hashtable map = new Hashtable();
	private static Hashtable teams = new Hashtable();

	void Start () {
		if(!Team.isGooglePlay())
		{
			load ();
		}
	}

	private static void save()
	{
		string string2save = toString ();
		GooglePlayGamesManager.setSave(string2save);
		PlayerPrefs.SetString(KEY, string2save);
	}

	/// <summary>
	/// Stores the string as given without parsing it; it becomes the stats only when load runs.
	/// </summary>
	public static void save(string s)
	{
		PlayerPrefs.SetString(KEY, s);
	}
	
	public static void load()
	{
		if(PlayerPrefs.HasKey(KEY))
			fromString(PlayerPrefs.GetString(KEY));
		else firstTime();
	}
	
	private static void reset()
	{
		firstTime();
	}

	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Returns the id with the highest total, or -1 when no team is recorded: {"3":"10","7":"25"}
	/// gives 7. On a tie the first key enumerated wins, and Hashtable order is not defined.
	/// </summary>
	public static int getFavoriteTeam()
	{
		int maxScore = -1;
		int maxKey = -1;
		foreach(string key in teams.Keys)
		{
			int teamScore = int.Parse(teams[key] as string);
			if(teamScore > maxScore)
			{
				maxKey = int.Parse(key);
				maxScore = teamScore;
			}
		}
		return maxKey;
	}

	/// <summary>
	/// Adds the score to the team's total: with "3"-&gt;"10", newGame(3, 4) stores "3"-&gt;"14".
	/// </summary>
	public static void newGame(int team, int score)
	{
		int s = score;
		if(teams.ContainsKey(team+""))
		{
			s += int.Parse(teams[team+""] as string);
			teams.Remove(team+"");
		}
		teams.Add(team+"", s+"");
	}
	
	public static Stat getItem(string key)
	{
		if(map.ContainsKey(key))
			return map[key] as Stat;
		return null;
	}
	/// <summary>
	/// Unknown keys read as 0.
	/// </summary>
	public static float getStatValue(string key)
	{
		Stat stat = getItem (key);
		if(stat != null) return stat.value;
		return 0;
	}
	
	private static string getStatDisplayName(string key)
	{
		Stat stat = getItem (key);
		if(stat != null) return stat.displayName;
		return string.Empty;
	}
	
	public static void setStat(string key, int value)
	{
		Stat stat = getItem (key);
		int partnerValue = 0;
		// A post or crossbar stat is reported together with its partner: with POTEAU 2 and
		// TRANSVERSALE 3, setStat(POTEAU, 5) reports old 5 and new 8.
		if(key.Equals(POTEAU))
			partnerValue = (int)getStatValue(TRANSVERSALE);
		if(key.Equals(TRANSVERSALE))
			partnerValue = (int)getStatValue(POTEAU);
		// An unknown key changes nothing and reports nothing, but the stats are still saved.
		if(Team.isGooglePlay() && stat != null) GooglePlayGamesManager.setValue(key, stat.value+partnerValue, value+partnerValue);
		if(stat != null) stat.value = value;
		save();
	}
	
	public static void incStat(string key, int inc)
	{
		Stat stat = getItem (key);
		int partnerValue = 0;
		if(key.Equals(POTEAU))
			partnerValue = (int)getStatValue(TRANSVERSALE);
		if(key.Equals(TRANSVERSALE))
			partnerValue = (int)getStatValue(POTEAU);
		// With POTEAU 2, TRANSVERSALE 3 and inc 1, this reports old 5 and new 6.
		if(Team.isGooglePlay() && stat != null) GooglePlayGamesManager.setValue(key, stat.value+partnerValue, stat.value+inc+partnerValue);
		if(stat != null) stat.value += inc;
		save();
	}
	
	/// <summary>
	/// A single stat and team give "games|Parties jouées|2|parties\n@3|14\n".
	/// </summary>
	private static string toString()
	{
		string ret = string.Empty;
		foreach(string key in map.Keys)
		{
			Stat s = map[key] as Stat;
			ret += s.key+"|"+s.displayName+"|"+s.value+"|"+s.unit+"\n";
		}
		ret += "@";
		foreach(string key in teams.Keys)
		{
			string k = key as string;
			ret += k+"|"+teams[key]+"\n";
		}
		
		return ret;
	}
	
	/// <summary>
	/// Merges saved data into the current tables: each team line overwrites its team's entry, while
	/// a stat replaces an existing one only when its value is larger. Input shorter than two
	/// characters, input without '@', or a stat part of at most two characters resets to the
	/// defaults instead.
	/// </summary>
	private static void fromString(string str)
	{
		Debug.Log (str);
		if(str.Length < 2)
		{
			firstTime();
			return;
		}
		string[] p = str.Split('@');
		if(p.Length < 2 || p[0].Length <= 2)
		{
			firstTime();
			return;
		}
		string[] t = p[1].Split('\n');
		foreach(string s in t)
		{
			if(s.Length > 0)
			{
				string[] d = s.Split('|');
				
				if(teams.ContainsKey(d[0])) teams.Remove(d[0]);
				if(d.Length > 1)
					teams.Add(d[0], d[1]);
			}
		}
		
		
		string[] li = p[0].Split('\n');
		foreach(string s in li)
		{
			if(s.Length > 0)
			{
				string[] d = s.Split('|');
				Stat stat = new Stat();
				// The first stat line with fewer than three fields ends parsing; later lines and
				// the final combined report are skipped.
				if(d.Length < 3) return;
				stat.key = d[0];
				stat.displayName = d[1];
				stat.value = int.Parse(d[2]);
				stat.unit = d[3];
				if(map.ContainsKey(stat.key))
				{
					if(getStatValue(stat.key) < stat.value)
					{
						map.Remove(stat.key);
						map.Add(stat.key, stat);
					}
				}
				else map.Add(stat.key, stat);
                // Reports the value just merged, with -1 as the old value.
                if (Team.isGooglePlay()) GooglePlayGamesManager.setValue(stat.key, -1, (int)getStatValue(stat.key));
			}
		}
		// POTEAU is reported as the sum of posts and crossbars, matching setStat and incStat.
		if(Team.isGooglePlay()) GooglePlayGamesManager.setValue(POTEAU, -1, (int)(getStatValue(POTEAU)+getStatValue(TRANSVERSALE)));
	}
	
	private static void initStat(string name, string displayName, string unit)
	{
		Stat stat = new Stat();
		stat.key = name;
		stat.displayName = displayName;
		stat.value = 0;
		stat.unit = unit;
		map.Add(stat.key, stat);
	}
	
	/// <summary>
	/// Creates every counter at zero with a French display name and unit, then saves.
	/// </summary>
	private static void firstTime()
	{
		Debug.Log("first time");
		initStat(GAMES, "Parties jouées", "parties");
		initStat(BUTS, "Buts marqués", "buts");
		initStat(TOTAL, "Ballons tirés", "ballons");
		initStat(RECORD, "Meilleur score", "buts");
		initStat(LUCARNES, "Lucarnes", string.Empty);
		initStat(POTEAU, "Poteaux", "buts");
		initStat(TRANSVERSALE, "Transversales", "buts");
		initStat(POTEAU_BARRE_FAIL, "Buts manqués de peu", string.Empty);
		save();
	}
	
	
}
