/*
 * Posts a game result to Facebook through SPFacebook: a click logs in first if needed, and the
 * authentication callback then shares; otherwise it shares at once. Start registers every event
 * handler before calling Init so early events reach them. The login flags are static, so
 * authentication outlives this instance, while hasClicked is per instance and makes OnAuth share
 * only after a click on this button. Losing game focus freezes Time.timeScale, and regaining it
 * restores the saved value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FacebookButton: MonoBehaviour {

	private bool hasClicked;


	public UIPanel loading;

	private static bool IsUserInfoLoaded = false;
	private static bool IsFriendsInfoLoaded = false;
	private static bool IsAuthenticated = false;
	private string statusMessage = string.Empty;
	private GUIStyle style;
	private GUIStyle style2;
	private GUIStyle statusStyle;
	/// <summary>
	/// Time scale saved when focus is lost and restored on regain; it starts at 1, so a regain with
	/// no earlier loss sets normal speed.
	/// </summary>
	private float focusTimeScale = 1.0f;
	
	private void OnClick(){
		hasClicked = true;
		if(!IsAuthenticated){
			Singletone<SPFacebook>.instance.Login("email,publish_actions");
		}else{
			share();
		}
	}
	// Use this for initialization
	void Start () {
		if(loading != null){
			loading.alpha = 0.0f;
		}
		hasClicked = false;
		Singletone<SPFacebook>.instance.addEventListener("facebook_inited", this.OnInit);
		
		Singletone<SPFacebook>.instance.addEventListener("authentication_succeeded", this.OnAuth);
		
		Singletone<SPFacebook>.instance.addEventListener("user_data_loaded", this.OnUserDataLoaded);
		Singletone<SPFacebook>.instance.addEventListener("user_data_failed_to_load", this.OnUserDataLoadFailed);
		
		Singletone<SPFacebook>.instance.addEventListener("friends_data_loaded", this.OnFriendsDataLoaded);
		Singletone<SPFacebook>.instance.addEventListener("friends_failed_to_load", this.OnFriendDataLoadFailed);
		
		Singletone<SPFacebook>.instance.addEventListener("post_failed", this.OnPostFailed);
		Singletone<SPFacebook>.instance.addEventListener("post_succeeded", this.OnPost);
		
		Singletone<SPFacebook>.instance.addEventListener("game_focus_changed", this.OnFocusChanged);
		
		
		Singletone<SPFacebook>.instance.Init();
		
		statusMessage = "initializing Facebook";
	}
	private void OnFocusChanged(CEvent e){
		bool isGameFocused = (bool) e.data;
		if(!isGameFocused){
			focusTimeScale = Time.timeScale;
			Time.timeScale = 0.0f;
		}else{
			Time.timeScale = focusTimeScale;
		}
	}
	private void OnUserDataLoadFailed() {
		statusMessage = "Opps, user data load failed, something was wrong";
		Debug.Log("Opps, user data load failed, something was wrong");
	}
	
	private void OnUserDataLoaded() {
		statusMessage = "User data loaded";
		IsUserInfoLoaded = true;
		Singletone<SPFacebook>.instance.userInfo.LoadProfileImage(FacebookProfileImageSize.large);
		
	}
	private void OnFriendDataLoadFailed() {
		statusMessage = "Opps, friends data load failed, something was wrong";
		Debug.Log("Opps, friends data load failed, something was wrong");
	}
	
	private void OnFriendsDataLoaded() {
		statusMessage = "Friends data loaded";
		
		// Square profile images are requested for every friend, while the user's own image gets
		// the large size.
		foreach(FacebookUserInfo info in Singletone<SPFacebook>.instance.friendsList) {
			info.LoadProfileImage(FacebookProfileImageSize.square);
		}
		
		IsFriendsInfoLoaded = true;
	}

	private void OnInit() {
		
		if(Singletone<SPFacebook>.instance.IsLoggedIn) {
		}else {
			statusMessage = "user Login -> fale";
		}
		
	}
	private void share(){
		// A negative first team ID marks a solo game, which posts a fixed image and the solo text.
		// A match posts a banner whose query string carries both teams, scores and tags.
		bool isSolo = Team.ID1 < 0;
		string title = isSolo?"Kick Challenge":Team.TEAM+" vs "+Team.SECONDTEAM;
		string content = isSolo?Strings.getString("solo-post"):Strings.getString("challenge-post");
		string url = "http://banners.example/banner.php?&t1="+Team.TEAM+"&t2="+Team.SECONDTEAM+"&s1="+Team.SCORE1+"&s2="+Team.SCORE2+"&f1="+Team.TAG1+"&f2="+Team.TAG2;
		if(isSolo){
			url = "http://kick-challenge-flags.example/kick-challenge.png";
		}
		Singletone<SPFacebook>.instance.Post(string.Empty
		                                     , "http://kick-challenge.example/kick-challenge"
		                                     , "Kick Challenge" 
		                                     , title
		                                     , content
		                                     , url
		                                     , string.Empty
		                                     , string.Empty
		                                     , string.Empty);
	}
	/// <summary>
	/// share runs before IsAuthenticated is set; the flag only affects later clicks, which then
	/// share directly.
	/// </summary>
	private void OnAuth() {
		
		if(hasClicked){
			share();
		}
		IsAuthenticated = true;
		
		statusMessage = "user Login -> true";
	}
	private void OnPost() {
		statusMessage = "Posting complete";
	}
	
	private void OnPostFailed() {
		statusMessage = "Opps, post failed, something was wrong";
		Debug.Log("Opps, post failed, something was wrong");
	}
	
	/// <summary>
	/// Waiting for the end of the frame lets ReadPixels copy the fully rendered screen; the texture
	/// is destroyed right after PostImage is called.
	/// </summary>
	IEnumerator PostScreenshot() {
		yield return new WaitForEndOfFrame();
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		
		Singletone<SPFacebook>.instance.PostImage("My app ScreehShot", tex);
		
		Destroy(tex);
	}
	/// <summary>
	/// Clears the static flags so the next click logs in again.
	/// </summary>
	private void LogOut() {
		IsUserInfoLoaded = false;
		IsAuthenticated = false;
		Singletone<SPFacebook>.instance.Logout();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
