/*
 * Drives the main menu: Start resets the sign-in buttons, stores the system language and hides the
 * loading panel. Update polls the Play Games connection state and acts only when it changes. On
 * connecting, it shows any leaderboard or achievements requested before sign-in, then clears those
 * requests. OnClick dispatches on the element string: service buttons call the Play Games manager,
 * and navigation buttons show the loading panel, set Team.ID1 to -1 and load a scene. The static
 * arcadeMode flag is left set for whichever scene loads next.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class VeryFirstMenuManager : MonoBehaviour {
	public UIPanel loading;
	public GameObject signOut;
	public GameObject signIn;

    public static bool arcadeMode = false;


	

void Start () {
        MyAnalytics.sendScene("Menu");
		// Only when sign-in buttons exist; Update skips the same way.
		if(signIn != null){
			signOut.SetActive(false);
			signIn.SetActive(true);
		}
	Team.LANGUAGE = Application.systemLanguage.ToString();
	loading.alpha = 0;
	}

	/// <summary>
	/// Last connection state seen by Update, starting false, so a session already connected on the
	/// first frame still triggers the swap.
	/// </summary>
	bool connected;
	/// <summary>
	/// Set when achievements are requested while signed out, so they are shown again once the
	/// connection comes up.
	/// </summary>
	bool achievement;
	bool leaderboard;
	// Update is called once per frame
	void Update () {
		if(signIn == null)
			return;
		// No change since the last frame, so the buttons are left as they are.
		if(connected == GooglePlayGamesManager.CONNECTED)
			return;
		if(GooglePlayGamesManager.CONNECTED){
			if(leaderboard){
				GooglePlayGamesManager.ShowLeaderboard();
			}
			if(achievement){
				GooglePlayGamesManager.ShowAchievements();
			}
			signIn.SetActive(false);
			signOut.SetActive(true);
			achievement = false;
			leaderboard = false;
		}else{
			signIn.SetActive(true);
			signOut.SetActive(false);
		}
		// Recorded after the buttons are swapped, so this branch runs once per connection change.
		connected = GooglePlayGamesManager.CONNECTED;
	}
	
	void androidMessage(string message){
		// Any message from the Android side opens training, whatever its text.
		OnClick("train", 0);
	}
	
	public void OnClick(string element, int index)
    {
        if (element.Equals("achievements"))
        {
            MyAnalytics.sendEvent("GoogleGameServices", "Achievements");
            // The request is remembered before signing in, and the show call below still runs
            // right away.
            if (!GooglePlayGamesManager.CONNECTED)
            {
                achievement = true;
                GooglePlayGamesManager.SignIn();
            }
            GooglePlayGamesManager.ShowAchievements();
        }
        if (element.Equals("leaderboard"))
        {
            MyAnalytics.sendEvent("GoogleGameServices", "Leaderboard");
            if (!GooglePlayGamesManager.CONNECTED)
            {
                leaderboard = true;
                GooglePlayGamesManager.SignIn();
            }
            GooglePlayGamesManager.ShowLeaderboard();
        }
        if (element.Equals("signin"))
        {
            Debug.Log("SIGNIN CLICK");
            GooglePlayGamesManager.SignIn();
        }
        if (element.Equals("signout"))
        {
            Debug.Log("SIGNOUT CLICK");
            GooglePlayGamesManager.SignOut();
        }
        if (element.Equals("train_play"))
        {
            loading.alpha = 1;
            Team.ID1 = -1;
            Application.LoadLevel("Game");
        }
        if (element.Equals("arcade_play"))
        {
            loading.alpha = 1;
            // Needs an object named "Bonus" with a UIPanel in the current scene.
            GameObject.Find("Bonus").GetComponent<UIPanel>().enabled = false;
            Team.ID1 = -1;
            Application.LoadLevel("Game");
        }
        if (element.Equals("train"))
        {
            loading.alpha = 1;
            arcadeMode = false;
            Team.ID1 = -1;
            Application.LoadLevel("SoloMenu");
        }
		if(element.Equals("arcade"))
        {
            loading.alpha = 1;
            arcadeMode = true;
            Team.ID1 = -1;
            Application.LoadLevel("ArcadeMenu");
		}
        if (element.Equals("challenges"))
        {
            loading.alpha = 1;
            arcadeMode = false;
            Team.ID1 = -1;
            Application.LoadLevel("FirstMenu");
        }
        if (element.Equals("stats"))
        {
            loading.alpha = 1;
            Team.ID1 = -1;
            Application.LoadLevel("Stats");
        }
	}
}
