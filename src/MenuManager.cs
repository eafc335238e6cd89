/*
 * Runs the challenge screen for two teams copied from Team. It shows names and scores at once,
 * loads flag textures or coloured jersey materials, and holds back until texture requests finish
 * or three seconds pass. setData then runs once, sliding the buttons in and applying any
 * preselected side. After that a logo click picks a side and play loads the Game scene, which is
 * ignored before setData. Choosing the left side writes this screen's values back into Team.
 */
using UnityEngine;
using System;
using System.Collections;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.Multiplayer;
public class MenuManager : MonoBehaviour {
	public Shader jerseyShader;
	public Material jerseyMaterialSource;

	private string team1 = "Rennes";
	private string team2 = "Guingamp";
	private int score1 = 10;
	private int score2 = 10;
	private int id1;
	private int id2;

	public UILabel scoreRight;
	public UILabel scoreLeft;

	public UILabel teamLeft;
	public UILabel teamRight;

	public UILabel errorLabel;
	public UIPanel errorPanel;

	public UIPanel loadingPanel;

	public UISlicedSprite buttonGo;

	public GameObject logoRight;
	public GameObject logoLeft;

	public ButtonClash left;
	public ButtonClash right;

	public ImageCrash vs;
	public AdDisplay ad;

	private string ret = string.Empty;

	private bool started = false;

	private float timeToStart = 0;
	private float timeOut = 3.0f;

	public UITexture splashscreen;
	/// <summary>
	/// Assigns up to three hex colors to _ColorA, _ColorB and _ColorC in list order; extra colors
	/// are skipped.
	/// </summary>
	public static void setShaderColor(Material m, ArrayList colors){
		int i = 0;
		string[] COLORS = new string[]{"A","B","C"};
		foreach (string myColor in colors){
			if(i < COLORS.Length){
				m.SetColor("_Color"+COLORS[i], ResourcesManager.HexToColor(myColor));
			}
			i++;
		}

	}
	
	
	private void loadFlags(){
		if(Team.LTYPE1 == Team.T_FLAG &&
		   Team.TAG1!=null && !Team.TAG1.Equals(string.Empty)){
			ResourcesManager.setTextureAsync(logoLeft.GetComponent<UITexture>(), URL.getUrlFromFlag(Team.TAG1.ToString()));
		}
		if(Team.LTYPE2 == Team.T_FLAG &&
		   Team.TAG2!=null && !Team.TAG2.Equals(string.Empty)){
			ResourcesManager.setTextureAsync(logoRight.GetComponent<UITexture>(), URL.getUrlFromFlag(Team.TAG2.ToString()));
		}
		// A jersey logo gets its own copy of the template material tinted with the team colors;
		// its UITexture is hidden and the tag's image is loaded into the material.
		if(Team.LTYPE1 == Team.T_JERSEY){
			Material m = new Material(jerseyMaterialSource);
			setShaderColor(m, Team.COLOR1);
			logoLeft.renderer.material = m;
			logoLeft.GetComponent<UITexture>().enabled=false;
			ResourcesManager.setTextureAsync(m, URL.getUrlFromFlag(Team.TAG1.ToString()));
		}
		if(Team.LTYPE2 == Team.T_JERSEY){
			Material m = new Material(jerseyMaterialSource);
			setShaderColor(m, Team.COLOR2);
			logoRight.GetComponent<UITexture>().enabled=false;
			logoRight.renderer.material = m;
			ResourcesManager.setTextureAsync(m, URL.getUrlFromFlag(Team.TAG2.ToString()));
		}
	}

	// Use this for initialization
	void Start () {
		MyAnalytics.sendScene("Challenge");
		ad.updateAd();
		errorPanel.alpha = 0.0f;
		timeToStart = Time.time;
		buttonGo.alpha = 0.0f;
		teamLeft.alpha = 0;
		teamRight.alpha = 0;
		scoreLeft.alpha = 0;
		scoreRight.alpha = 0;
		logoLeft.GetComponent<UITexture>().alpha = 0;
		logoRight.GetComponent<UITexture>().alpha = 0;
		team1 = Team.TEAM;
		team2 = Team.SECONDTEAM;
		score1 = Team.SCORE1;
		score2 = Team.SCORE2;
		id1 = Team.ID1;
		id2 = Team.ID2;
		CustomAd.updateAd();
		preSetData();
		loadFlags();
	}

	/// <summary>
	/// Words are joined with spaces until the current line holds at least 5 letters, then a line
	/// break starts the next line. For example, AB CDEF GH becomes AB CDEF, a line break, then GH.
	/// </summary>
	public static string cutToFit(string str){
		string ret = string.Empty;
		int token = 0;
		string[] splited = str.Split(' ');
		foreach (string ss in splited){
			if(ret != string.Empty){
				if(token >= 5){
					token = 0;
					ret+="\n";
				}else{
					ret+=" ";
				}
			}
			token += ss.Length;
			ret += ss;
		}
		return ret;
	}
	private void preSetData(){
		teamLeft.alpha = 1;
		teamRight.alpha = 1;
		scoreLeft.alpha = 1;
		scoreRight.alpha = 1;
		handleScore(score1, score2);
		teamLeft.text = cutToFit(team1.ToUpper());
		teamRight.text = cutToFit(team2.ToUpper());
	}
	private void setData(){
		if(Team.LTYPE1 == Team.T_JERSEY){
			logoLeft.renderer.enabled=true;
		}
		if(Team.LTYPE2 == Team.T_JERSEY){
			logoRight.renderer.enabled=true;
		}
		ad.updateAd();
		buttonGo.alpha = 0.0f;
		hideTeams();
		// A side preselected through Team.SELECT is applied once, and the field is then reset to
		// -1.
		if(Team.SELECT >= 0){
			teamChosen(Team.SELECT);
		}
		Team.SELECT = -1;
		left.Clash ();
		right.Clash ();
		vs.Crash();

	}
	private void hideTeams(){
		logoLeft.GetComponent<UITexture>().alpha = 0.5f;
		logoRight.GetComponent<UITexture>().alpha = 0.5f;
		logoLeft.renderer.material.SetFloat("_Alpha", 0.5f);
		logoRight.renderer.material.SetFloat("_Alpha", 0.5f);
	}
	// Update is called once per frame
	void Update () {
		// timeToStart is the Start time, so this waits only while textures are pending and fewer
		// than timeOut seconds have passed.
		if(Time.time < timeToStart || ( ResourcesManager.pendingRequestCount() > 0 && (timeToStart + timeOut) > Time.time)){
			return ;
		}
		// setData must run just once, since it replays the clash animations and resets the
		// selection.
		if(!started){
			setData();
		}
		started = true;
	}
	private void OnError(string message){
		errorLabel.text = message;
		errorPanel.alpha = 1.0f;
	}

	private void handleScore(int a, int b){
		score1 = a;
		score2 = b;
		scoreLeft.text = a.ToString();
		scoreRight.text = b.ToString();
	}
	private void startGame(){
		if(!started) return;
		GetComponent<AudioSource>().Play();
		loadingPanel.alpha = 1.0f;
		Application.LoadLevel("Game");
	}
	private void facebook(){
		goTo("https://www.facebook.com/examplestudio");
	}
	private void goTo(string url){
		// URLs of one character or less, such as an empty CustomAd.AURL, are not opened.
		if(url.Length > 1)
			Application.OpenURL(url);
	}
	/// <summary>
	/// Both logos are dimmed to half alpha, then the chosen one is raised to full on both its
	/// UITexture and its jersey material.
	/// </summary>
	private void teamChosen(int index){
		hideTeams();
		buttonGo.alpha = 1.0f;
		// Only the left choice rewrites the Team fields, using values read in Start; the right
		// choice sets ORDER false and leaves them as loaded.
		if(index == 0){
			Team.ORDER=true;
			Team.TEAM = team1;
			Team.SECONDTEAM = team2;
			Team.ID1 = id1;
			Team.ID2 = id2;
			Team.SCORE1 = score1;
			Team.SCORE2 = score2;
			logoLeft.GetComponent<UITexture>().alpha = 1f;
			logoLeft.renderer.material.SetFloat("_Alpha", 1.0f);
		}else{
			Team.ORDER=false;
			logoRight.GetComponent<UITexture>().alpha = 1.0f;
			logoRight.renderer.material.SetFloat("_Alpha", 1.0f);
		}
	}
	// 0 = left, 1 = right
	public void OnClick(string element, int index){
		switch(element){
		case "facebook":
			facebook();
			MyAnalytics.sendEvent("Facebook","Share");
			break;
		case "play":
			startGame();
			break;
		case "logo":
			teamChosen(index);
			break;
		case "topmercato":
			goTo(CustomAd.AURL);
			break;
		default:
			break;
		}
	}
}
