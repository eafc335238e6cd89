/*
 * Builds the past-challenges list from the shared menu JSON, spawning one row per past entry. Each
 * row is stacked below the previous one, filled with team names, ids, scores, tags and a short
 * closing date, and its winning side is tinted green.
 */
using UnityEngine;
using System;
using SimpleJSON;

public class PastChallenges : MonoBehaviour
{
	public GameObject menuItem;
	public GameObject MenuParent;


	void Start () {
        MyAnalytics.sendScene("PastChallenges");
		// With no JSON loaded, the list stays empty.
		if(FirstMenuManager.json == null)
			return;
		JSONNode json = FirstMenuManager.json["result"]["past"];
		for(int i = 0 ; i < json["result"].Count; ++i){		
			ListItem item = AddItem(i, json["result"][i]["tn1"].Value, json["result"][i]["tn2"].Value);
			item.cid = json["result"][i]["cid"].AsInt;
			item.team_id_1 = json["result"][i]["team_id_1"].AsInt;
			item.team_id_2 = json["result"][i]["team_id_2"].AsInt;
			item.score_1 = json["result"][i]["sc1"].AsInt;
			item.score_2 = json["result"][i]["sc2"].AsInt;
			item.tag_1 = json["result"][i]["fl1"];
			item.tag_2 = json["result"][i]["fl2"];
			DateTime date = DateTime.Parse(json["result"][i]["clo"]);
			// Formats the date as a month abbreviation and the day on two lines, using invariant
			// culture.
			item.date = date.ToString("MMM\ndd", System.Globalization.CultureInfo.InvariantCulture);
			
			Color grey = Color.black*0.5f;
			Color green = Color.green*0.6f;
			// When the scores are equal, this test fails and the second side is tinted green.
			if(item.score_1 > item.score_2){
				item.setColor(0, green);
				item.setColor(1, grey);
			}else{
				item.setColor(0, grey);
				item.setColor(1, green);
			}
		}
	}
	


	ListItem AddItem(int i, string a, string b){
		float height = 0.15f;
		// Shifts rows up two slots: for entry 0, y = -(0-2)*0.15 = +0.30 above the parent, and
		// each later entry sits 0.15 lower.
		i -= 2;
		GameObject go = (GameObject) Instantiate(menuItem, MenuParent.transform.position+Vector3.left*0.02f+Vector3.up*(-i)*height,transform.rotation);
		ListItem item = go.GetComponent<ListItem>();
		item.setParent(MenuParent.transform);
		item.team_name_1 = a;
		item.team_name_2 = b;
			
		return item;
	}


	// Update is called once per frame
	void Update () {
	
	}
}
