/*
 * Handles a pause pop-up button: every click resumes the GameManager. Except for Resume, it then
 * hides the banner for menu targets, shows loading and loads the level, sending MainMenu to
 * SoloMenu or ArcadeMenu when Team.ID1 is -1.
 */
using UnityEngine;

public class PopUpButtons : MonoBehaviour {
	public string level;
	public UIPanel loading;
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnClick(){
		MyAnalytics.sendEvent("GamePopUp",level);
		GameManager g = Camera.main.GetComponent<GameManager>();
		if(g != null)
			g.onResume();
		if(level == "Resume"){
			return;
		}
		if(level == "MainMenu" || level=="FirstMenu"){
			Camera.main.GetComponent<AdMobManagerSoccer>().hideBanner();
		}
		if(null!=loading)
			loading.alpha = 1.0f;
		if(level == "MainMenu" && Team.ID1 == -1 && !VeryFirstMenuManager.arcadeMode){
			Application.LoadLevel("SoloMenu");
		}else if(level == "MainMenu" && Team.ID1 == -1 && VeryFirstMenuManager.arcadeMode){
			Application.LoadLevel("ArcadeMenu");
		} else {
			Application.LoadLevel(level);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
