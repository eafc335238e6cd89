/*
 * Builds a query string from both team ids and the favorite team, then posts it to the ad
 * endpoint.
 */
using UnityEngine;
using SimpleJSON;

public class CustomAd : MonoBehaviour {

	public static string TITLE = string.Empty;
	public static string CONTENT = string.Empty;
	public static string AURL = string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static string getTeams()
	{
		string s = string.Empty;
		// With ID1 5, ID2 7 and favorite 2 this gives "te1=5&te2=7&te3=2".
		if (Team.ID1 >= 0) {
			s = ("te1=" + Team.ID1 + "&te2=" + Team.ID2);
		}
		else
			s = "te1=&te2=";
		int idx = Stats.getFavoriteTeam();
		if (idx >= 0)
			s = s + "&te3=" + idx;
		else
			s = s + "&te3=";
		return s;
	}
	public static void updateAd()
	{
		URL.ASYNCPOST (URL.HOST + "index.php/kickchallenge/getad", getTeams ());
	}
}
