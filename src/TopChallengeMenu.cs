/*
 * Fills a fixed array of prebuilt list rows with top-challenge entries from the shared menu JSON.
 * Each row shows one team's score and name against an opponent. When the "ltb" type is jersey, it
 * gets a colored copy of a source material with a remote texture. When it is flag, the texture
 * goes straight into the row's UITexture.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

public class TopChallengeMenu : MonoBehaviour {
    public Material jerseyMaterialSource;
    public ListItem[] items;
    void Start () {
        MyAnalytics.sendScene("TopChallenges");
        if(FirstMenuManager.json == null)
			return;
		JSONNode json = FirstMenuManager.json["result"]["top"];
		// Stops at whichever runs out first, the JSON entries or the prebuilt rows, so extra
		// entries are dropped.
		for(int i = 0 ; i < json["result"].Count && i < items.Length; ++i){		
			items[i].setWrap(0, true);
			items[i].setWrap(1, false);
			items[i].hideScore();
    		items[i].team_name_2 = "vs "+json["result"][i]["ton"].Value;
			items[i].score_1 =  json["result"][i]["tbs"].AsInt;
			items[i].team_name_1 = json["result"][i]["tbn"].Value;

            if (json["result"][i]["ltb"].AsInt == Team.T_JERSEY)
            {
				ArrayList list = new ArrayList();
				// Fills the list with colors parsed from the "jcb" value, and they are applied to
				// a fresh material copy so rows never share one material.
				FirstMenuManager.setColors(list, json["result"][i]["jcb"].Value);
                Material material = new Material(jerseyMaterialSource);
				MenuManager.setShaderColor(material, list);
                items[i].flag.renderer.enabled = true;
                
                material.SetFloat("_Alpha", 1);
                items[i].flag.renderer.material = material;
                // The UITexture is turned off so the renderer's jersey material is what shows.
                items[i].flag.GetComponent<UITexture>().enabled = false;
                ResourcesManager.setTextureAsync(material, "http://flags.example/"+(string)json["result"][i]["fbs"]+".png");
			}else if(json["result"][i]["ltb"].AsInt == Team.T_FLAG){
			    ResourcesManager.setTextureAsync(items[i].flag.GetComponent<UITexture>(), "http://flags.example/"+(string)json["result"][i]["fbs"]+".png"); 
			}
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
