/*
 * Handles a notification message. onReceive parses a JSON string, copies its values into the
 * static Team fields, rebuilds both color lists and then loads the MainMenu scene, which starts
 * from that state.
 */
using UnityEngine;
using SimpleJSON;

public class AndroidReceiver : MonoBehaviour {


	void Start () {
	}
	
	void Update () {
	}

	void onReceive(string str)
	{
        MyAnalytics.sendEvent("Notification", "Click");
			Debug.Log("UNITY RECEIVE MESSAGE :)    " + str);
			JSONNode N = JSONNode.Parse(str);
			Team.TEAM = N["tn1"];
			Team.SECONDTEAM = N["tn2"];
			Team.ID1 = N["team_id_1"].AsInt;
			Team.ID2 = N["team_id_2"].AsInt;
			Team.SCORE1 = N["sc1"].AsInt;
        	Team.SCORE2 = N["sc2"].AsInt;

			Team.MATCHID = N["cid"].AsInt;
			Team.TAG1 = N["fl1"];
			Team.TAG2 = N["fl2"];
			Team.SELECT = N["select"].AsInt;
			Team.LTYPE1 = N["lt1"].AsInt;
        	Team.LTYPE2 = N["lt2"].AsInt;
			
			// New lists are made before setColors fills them, so colors from an earlier message do
			// not carry over.
			Team.COLOR1 = new System.Collections.ArrayList();
			Team.COLOR2 = new System.Collections.ArrayList();
			FirstMenuManager.setColors(Team.COLOR1,N["jc1"]);
        	FirstMenuManager.setColors(Team.COLOR2,N["jc2"]);
			
            Debug.Log("coucou UNITY " + Team.TEAM);
            Debug.Log("coucou UNITY " + Team.SECONDTEAM);
            Debug.Log("coucou UNITY " + Team.TAG1);
            Debug.Log("coucou UNITY " + Team.TAG2);
			// The scene loads last, after every Team field has been set.
			Application.LoadLevel("MainMenu");
	}
}
