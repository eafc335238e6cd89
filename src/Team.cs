/*
 * Holds global state for the current match: each team's id, tag, logo type, colors and score, plus
 * the match id, app version, key, language and selection. Start keeps the object alive across
 * scene loads. isGooglePlay is derived from VERSION alone.
 */
using UnityEngine;
using System.Collections;

public class Team : MonoBehaviour {
	/// <summary>
	/// Values stored in LTYPE1 and LTYPE2 to mark a flag or a jersey.
	/// </summary>
	public static int T_FLAG = 0;
	public static int T_JERSEY = 1;
	public static string TEAM = "teamA";
	public static string SECONDTEAM = "teamB";
	public static int SCORE1 = 158;
	public static int ID1 = -1;
	public static int ID2 = -1;
	public static string TAG1 = string.Empty;
	public static string TAG2 = string.Empty;
	public static int LTYPE1 = T_FLAG;
	public static int LTYPE2 = T_FLAG;
	public static ArrayList COLOR1 = new ArrayList();
	public static ArrayList COLOR2 = new ArrayList();
	public static int SCORE2 = 59;
	public static int MATCHID = -1;
	/// <summary>
	/// Sent as "apv" with every POST, and read by isGooglePlay.
	/// </summary>
	public static string VERSION = "5.2";
	public static string KEY = "YOUR_API_KEY";
	public static string LANGUAGE = "Undetermined";
	public static int SELECT = -1;
	public static bool ORDER = true;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Any 'n' or 'a' in VERSION, in either case, marks a non-Google-Play build: "5.2" gives true,
	/// "5.2a" and "5.2N" give false.
	/// </summary>
	public static bool isGooglePlay()
	{
		if(VERSION.Contains("n") || VERSION.Contains("N"))
			return false;
		if(VERSION.Contains("a") || VERSION.Contains("A"))
			return false;
		return true;
	}
}
