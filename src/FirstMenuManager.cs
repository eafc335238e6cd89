/*
 * Shows the challenge screen. After a short splash it posts one request for the overall challenges
 * data and keeps the parsed reply in the static json. It then lists the matches of one competition
 * as ListItem rows under MenuParent. Competitions are the "fla" values of the reply, stepped
 * through with the arrow keys or the left and right buttons via RotateV2, which swaps flag objects
 * found by name and rebuilds the list. Picking a row copies its match into the Team statics,
 * stores the competition in PlayerPrefs and loads the main menu scene.
 */
using UnityEngine;
using System;
using System.Collections;

public class FirstMenuManager : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs key holding the competition of the last picked match; Start reads it back so the
	/// screen reopens on that competition.
	/// </summary>
	public static string lastPref = "LASTCOMPETITION";
	
	/// <summary>
	/// Parsed server reply, shared statically and set to null after a failed reply; only its
	/// challenges part is read here.
	/// </summary>
	public static SimpleJSON.JSONNode json = null;
	public GameObject menuItem;
	public GameObject MenuParent;
	
	/// <summary>
	/// Row objects made by AddItem for the shown competition; loadCompetition destroys and forgets
	/// them before building the next list.
	/// </summary>
	public ArrayList listItems = new ArrayList();
	/// <summary>
	/// The "fla" value of each challenge entry in reply order; index points into it and wraps at
	/// both ends.
	/// </summary>
	public ArrayList competitions = new ArrayList();

	public UILabel errorLabel;
    public UIPanel loadingPanel;
	public UIPanel errorPanel;
	public UITexture splashscreen;

	/// <summary>
	/// Earliest time at which the reply may replace the splash screen.
	/// </summary>
	private float timeToStart;
	/// <summary>
	/// Raw reply text of the request; an empty value is reported as a server error every frame.
	/// </summary>
	private string ret = string.Empty;

	private bool started = false;

	private string lastCompetition = string.Empty;
	private string currentCompetition = string.Empty;

	public UISlicedSprite leftButton;
	public UISlicedSprite rightButton;

	public GameObject flipContainer;
	public GameObject[] serviceButtons;
	public GameObject flag;

	public Transform parent;
	public Transform rightFlag;
	public Transform leftFlag;
	public Transform centerPosition;

	public Transform rightOut;
	public Transform leftOut;

	/// <summary>
	/// Position in competitions of the competition shown on the center flag.
	/// </summary>
	private int index;

	
	/// <summary>
	/// Textures the two side flags held before the last reload, kept so destroyTextures can free
	/// them later.
	/// </summary>
	private Texture oldJoker,oldJoker2;

	private float lastClick;
	/// <summary>
	/// Minimum number of seconds between two competition changes; RotateV2 ignores calls that come
	/// sooner.
	/// </summary>
	private float clickDelay = 0.2f;

	void Start() {

		MyAnalytics.sendScene("Challenges");

		// Restores the competition of the last picked match, which setCompetition and
		// loadCompetition then try to select.
		if (PlayerPrefs.HasKey(FirstMenuManager.lastPref))
			lastCompetition = PlayerPrefs.GetString(FirstMenuManager.lastPref);
			
		ResourcesManager.mPath = Application.persistentDataPath;
		// Gives the splash at least one second before the reply is shown, as checked in Update.
		timeToStart = Time.time + 1f;

		CustomAd.updateAd();



	}

	/// <summary>
	/// Creates one row for a match, places it by position and sets its two team names. The shift of
	/// two puts the first rows above the parent: with padding 0.15, row 0 sits 0.30 up, row 2 sits
	/// at the parent and row 3 sits 0.15 below.
	/// </summary>
	private ListItem AddItem(int i, string a, string b) {
		
		float padding = 0.15f;
		
		i -= 2;		
		GameObject newItem = Instantiate(menuItem,  MenuParent.transform.position+ Vector3.up * (-i) * padding, transform.rotation) as GameObject;
		
		listItems.Add(newItem);

		ListItem it = newItem.GetComponent<ListItem>();

		// setParent also makes the row's drag handle move MenuParent, so dragging any row scrolls
		// the whole list.
		it.setParent(MenuParent.transform);

		it.team_name_1 = a;
		it.team_name_2 = b;

		return it;
	}

	
	private void OnError(string message) {
		errorLabel.text = message;
		errorPanel.alpha = 1f;
	}
	
	/// <summary>
	/// Rebuilds the rows for the competition whose "fla" equals the argument, or for the first
	/// entry of the reply when none does, and records the shown one in currentCompetition; json
	/// must already be set.
	/// </summary>
	private void loadCompetition(string competition) {
		
		foreach(GameObject item in listItems) {
			Destroy(item);
		}

		// Resets the list scroll and disables any spring, so the spring cannot move the list after
		// the reset.
		MenuParent.transform.localPosition = new Vector3(0,0,-0.104f);
		
		SpringPosition spring = MenuParent.GetComponent<SpringPosition>();
		
		if (spring != null) {
			spring.enabled = false;
		}
		
		SimpleJSON.JSONArray results = null;

		// The competition whose "fla" matches the one asked for supplies the matches; with duplicates
		// the last match wins.
		SimpleJSON.JSONNode val = json["result"]["challenges"]["result"];

		foreach(SimpleJSON.JSONNode entry in val.Childs) {
			string flag = entry["fla"].Value;

			if (flag == null) {
				flag = string.Empty;
			}

			if (flag.Equals(competition)) {
				currentCompetition = competition;
				results = entry["matches"].AsArray;
			}
			
		}

		// The destroyed rows are only dropped from the list here; the new rows are added below.
		listItems.Clear();

		// Fallback when the requested competition is not in the reply: the first entry is shown.
		if (results == null) {
			currentCompetition = json["result"]["challenges"]["result"][0]["fla"];
			results = json["result"]["challenges"]["result"][0]["matches"].AsArray;
		}

		for(int i = 0; i < results.Count; i++) {
			
			ListItem it = AddItem(i,results[i]["tn1"].Value,results[i]["tn2"].Value);

			it.cid = results[i]["cid"].AsInt;
			it.team_id_1 = results[i]["team_id_1"].AsInt;
			it.team_id_2 = results[i]["team_id_2"].AsInt;
			
			it.score_1 = results[i]["sc1"].AsInt;
			it.score_2 = results[i]["sc2"].AsInt;
			
			it.tag_1 = results[i]["fl1"];
			it.tag_2 = results[i]["fl2"];

            it.l_type_1 = results[i]["lt1"].AsInt;
			it.l_type_2 = results[i]["lt2"].AsInt;
			
			// Each team's colors arrive as one string and are split into six-character pieces.
			setColors(it.color_1,results[i]["jc1"]);
			setColors(it.color_2,results[i]["jc2"]);
			
		}
		
	}

	/// <summary>
	/// Appends each full six-character piece of colors to list, in order; a shorter tail is dropped
	/// and null adds nothing. For "AAAAAABBBBBBCC" it adds "AAAAAA" and "BBBBBB".
	/// </summary>
	public static void setColors(ArrayList list, string colors) {
		
		while(colors != null && colors.Length >= 6) {
			
			string hex = colors.Substring(0,6);
			list.Add(hex);
			
			colors = colors.Substring(6,colors.Length - 6);
			
		}
	}
	

	
	/// <summary>
	/// Handles the reply text. When both the top-level and the challenges "statut" are "OK", it
	/// stores the tree, builds the flags and the list, and enables the service buttons only if
	/// "past" and "top" are OK too. Otherwise it clears json and shows the matching "reason".
	/// </summary>
	private void OnRequestReceived(string res) {
		
		
		SimpleJSON.JSONNode question = SimpleJSON.JSON.Parse(res);
		
		if (question["statut"].Value == "OK") {
			
			if (question["result"]["challenges"]["statut"].Value == "OK") {
				
				SimpleJSON.JSONNode results = question["result"]["challenges"]["result"];

				json = question;
				
				// Order matters: setCompetition reads json and fills competitions before
				// loadCompetition picks the list.
				setCompetition();

				loadCompetition(lastCompetition);

				if (question["result"]["past"]["statut"].Value.Equals("OK") && question["result"]["top"]["statut"].Value.Equals("OK")) {

					foreach(GameObject btn in serviceButtons) {
						btn.SetActive(true);
					}

				}
				
			} else {
				
				json = null;
				OnError(question["result"]["challenges"]["reason"]);

			}
			
		} else {

            json = null;
            OnError(question["reason"]);
			
		}
		
	}
	

	void Update() {
		
		// started becomes true at the end of the first Update, so the post happens only once and
		// ret keeps its result afterwards.
		if (!started) {
			ret = URL.POST(URL.HOST + "index.php/kickchallenge/getOverallChallengesData", "version=" + Team.VERSION);
		}
		
		if (ret == string.Empty) {

			OnError(Strings.getString("server_error"));


		}
		
		// Setting splashscreen.alpha to 0 below makes this condition false afterwards, so
		// OnRequestReceived runs only once.
		if (ret.Length > 0 && Time.time > timeToStart  && splashscreen.alpha == 1f) {

			errorPanel.alpha = 0f;
			camera.backgroundColor = Color.black;
			
			splashscreen.alpha = 0f;
			started = true;
			
			OnRequestReceived(ret);

		}


		started = true;

		// The right arrow calls RotateV2(true), the same call as the "left" button, and the left
		// arrow mirrors it.
		if (Input.GetKeyDown(KeyCode.RightArrow)) {

			RotateV2(true);


		} else if (Input.GetKeyDown(KeyCode.LeftArrow)) {

			RotateV2(false);


		}
		
		
	}

	/// <summary>
	/// Dispatches button clicks by element name. "best" and "Best" open the same scene, and "train"
	/// sets Team.ID1 to -1 before loading the game scene.
	/// </summary>
	public void OnClick(string element, int index) {

		if (element.Equals("facebook")) {
			MyAnalytics.sendEvent("Facebook","Share");
			Application.OpenURL("http://www.facebook.com/obvimex");
		} else if (element.Equals("best")) {
			
			Application.LoadLevel("BestTeamsMenu");
		} else if (element.Equals("past")) {
			
			Application.LoadLevel("PastMenu");
		} else if (element.Equals("Best")) {
			Application.LoadLevel("BestTeamsMenu");
		} else if (element.Equals("train")) {

			Team.ID1 = -1;
			Application.LoadLevel("Game");
		} else if (element.Equals("left")) {

			RotateV2(true);

		} else  if (element.Equals("right")) {

			RotateV2(false);


		}
	}

	/// <summary>
	/// Stores the shown competition so the next Start restores it, copies the match fields into the
	/// Team statics and loads the main menu.
	/// </summary>
	public void OnItemClick(ListItem item) {
		lastCompetition = currentCompetition;

		PlayerPrefs.SetString(lastPref,lastCompetition);


        loadingPanel.alpha = 1f;
		
		Team.TEAM = item.team_name_1;
		Team.SECONDTEAM = item.team_name_2;
		
		Team.ID1 = item.team_id_1;
		Team.ID2 = item.team_id_2;
		
		Team.SCORE1 = item.score_1;
		Team.SCORE2 = item.score_2;
		
		Team.MATCHID = item.cid;
		
		Team.TAG1 = item.tag_1;
		Team.TAG2 = item.tag_2;

		Team.COLOR1 = item.color_1;
		Team.COLOR2 = item.color_2;

		Team.LTYPE1 = item.l_type_1;
		Team.LTYPE2 = item.l_type_2;
		
		Application.LoadLevel ("MainMenu");
	}

	/// <summary>
	/// Fills competitions from the reply and points index at lastCompetition, or at 0 when it is
	/// not found. It then creates three flags in flipContainer: "center" shows the current
	/// competition, while "joker" and "joker2" are turned 180 degrees and show its neighbours.
	/// Later code finds these flags by their names.
	/// </summary>
	public void setCompetition() {

		leftButton.alpha = 1f;
		rightButton.alpha = 1f;

		index = 0;

		SimpleJSON.JSONNode val = json["result"]["challenges"]["result"];

		int j = 0;
		foreach(SimpleJSON.JSONNode entry in val.Childs) {

			string flag = entry["fla"].Value;

			if (flag == null) {
				flag = string.Empty;
			}

			competitions.Add(flag);

			if (flag.Equals(lastCompetition)) {
				index = j;
			}

			j++;
		}


		GameObject newItem = Instantiate(this.flag,centerPosition.position, Quaternion.identity) as GameObject;
		newItem.transform.parent = flipContainer.transform;
		newItem.transform.localScale = this.flag.transform.localScale;

		newItem.collider.enabled = false;

		GameObject newItem2 = Instantiate(this.flag, flipContainer.transform.position, 
		                                  Quaternion.Euler(0,180,0)) as GameObject;
		newItem2.transform.parent = flipContainer.transform;
		newItem2.transform.localScale = rightFlag.transform.localScale;

		GameObject newItem3 = Instantiate(this.flag, flipContainer.transform.position, 
		                                  Quaternion.Euler(0,180,0)) as GameObject;
		newItem3.transform.parent = flipContainer.transform;
		newItem3.transform.localScale = rightFlag.transform.localScale;

		
		ResourcesManager.setTextureAsync(newItem.GetComponent<UITexture>(), URL.getUrlFromFlag(competitions[index] as string));
		
		oldJoker = null;
		oldJoker2 = null;



		newItem.name = "center";
		newItem2.name = "joker";
		
		newItem3.name = "joker2";

		newItem.collider.enabled = false;
		newItem2.collider.enabled = false;
		newItem3.collider.enabled = false;
		
		// setClickName copies each object's name into its MenuElement, so those elements carry
		// "center" and "joker".
		setClickName(newItem);
		setClickName(newItem2);

		loadJTexture(1);
	}
	
	private void destroyTextures() {

		DestroyImmediate(oldJoker,true);
		DestroyImmediate(oldJoker2,true);

		oldJoker = null;
		oldJoker2 = null;

	}

	/// <summary>
	/// Reloads the side flags: "joker" gets the competition offset after index and "joker2" the one
	/// offset before, both wrapped by getIndex. With five competitions, index 0 and offset 1, joker
	/// shows 1 and joker2 shows 4.
	/// </summary>
	private void loadJTexture(int offset) {

		GameObject jk = GameObject.Find("joker");
		GameObject jk2 = GameObject.Find("joker2");

		// The current joker textures are kept in oldJoker and oldJoker2 before the new ones load,
		// so destroyTextures can free them afterwards.
		oldJoker = jk.GetComponent<UITexture>().mainTexture;
		oldJoker2 = jk2.GetComponent<UITexture>().mainTexture;

		ResourcesManager.setTextureAsync(GameObject.Find("joker").GetComponent<UITexture>(), URL.getUrlFromFlag(competitions[getIndex(index + offset)] as string));
		ResourcesManager.setTextureAsync(GameObject.Find("joker2").GetComponent<UITexture>(), URL.getUrlFromFlag(competitions[getIndex(index - offset)] as string));
		
	}

	private void setClickName(GameObject obj) {

		MenuElement menuElement = obj.GetComponent<MenuElement>();
		menuElement.element = obj.name;

	}

	/// <summary>
	/// Wraps a position into competitions: with five entries, -1 gives 4 and 5 gives 0. It adds the
	/// count only once, so it expects values from minus the count upward, and the list must not be
	/// empty.
	/// </summary>
	private int getIndex(int val) {
		if (val < 0) val += competitions.Count;
		return val % competitions.Count;
	}
	
	/// <summary>
	/// Steps to the neighbouring competition, at most once per clickDelay. The flag that will show
	/// the new competition is turned to face front and the old center is turned away. The names of
	/// these two flags are then swapped, so later GameObject.Find calls get the right objects. With
	/// two or fewer competitions it always steps backward.
	/// </summary>
	private void RotateV2(bool toTheLeft) {
		if (Time.time - lastClick < clickDelay) {
			return;
		}

		MyAnalytics.sendEvent("Competitions","ChangeCompetition");

		lastClick = Time.time;

		GameObject center = GameObject.Find("center");
		GameObject jkr = GameObject.Find("joker");
		GameObject jkr2 = GameObject.Find("joker2");

		float time = 1f;
		
		if (competitions.Count <= 2 || toTheLeft) {
			jkr.transform.rotation = Quaternion.Euler(Vector3.up * 180);
			center.transform.rotation = Quaternion.Euler(Vector3.up * 180);
			jkr2.transform.rotation = Quaternion.Euler(Vector3.zero);
			
			index--;
			
			center.name = "joker2";
			jkr2.name = "center";
			
		} else {
			jkr2.transform.rotation = Quaternion.Euler(Vector3.up * 180);
			center.transform.rotation = Quaternion.Euler(Vector3.up * 180);
			jkr.transform.rotation = Quaternion.Euler(Vector3.zero);
			
			index++;
			
			center.name = "joker";
			jkr.name = "center";
		}
		
		// Wraps index: with three competitions, 0 stepped back gives 2 and 2 stepped forward gives
		// 0.
		if (index < 0) index = competitions.Count - 1;
		index %= competitions.Count;

		Debug.Log("INDEX: " + index);

		loadCompetition(competitions[index].ToString());
		
		// Side textures are refreshed only with more than two competitions; the textures saved by
		// the previous loadJTexture are freed first.
		if (competitions.Count > 2) {
			destroyTextures();
			loadJTexture(1);
		}

		
	}
	
	/// <summary>
	/// Tweened form of the change, using five named flags. Each flag moves and turns one slot over
	/// and the names move with them. A short tween on this object calls destroyTextures after a
	/// third of the duration, and the side flags then load the competitions two away from index.
	/// </summary>
	private void Rotate(bool toTheLeft) {
		
		iTween.Stop();


		float time = 1f;
		
		GameObject left = GameObject.Find("left");
		GameObject right = GameObject.Find("right");
		GameObject center = GameObject.Find("center");

		GameObject jkr1 = GameObject.Find("joker");
		GameObject jkr2 = GameObject.Find("joker2");

		
		if(toTheLeft) {
			jkr2.transform.position = leftOut.position;
			jkr2.transform.rotation = leftOut.rotation;
			
			iTween.MoveTo(jkr2, leftFlag.position, time);
			iTween.MoveTo(left, centerPosition.transform.position, time);
			iTween.MoveTo(center, rightFlag.transform.position, time);
			iTween.MoveTo(right, rightOut.transform.position, time);
			
			iTween.RotateTo(jkr2, leftFlag.rotation.eulerAngles, time);
			iTween.RotateTo(left, centerPosition.transform.rotation.eulerAngles, time);
			iTween.RotateTo(center, rightFlag.transform.rotation.eulerAngles, time);
			iTween.RotateTo(right, rightOut.transform.rotation.eulerAngles, time);
			
			
			
			left.name = "center";
			center.name = "right";
			
			right.name = "joker2";
			jkr2.name = "left";
			index--;
			
		} else {
			jkr1.transform.position = rightOut.position;
			jkr1.transform.rotation = rightOut.rotation;
			
			
			iTween.MoveTo(jkr1, rightFlag.position, time);
			iTween.MoveTo(left, leftOut.transform.position, time);
			iTween.MoveTo(center, leftFlag.transform.position, time);
			iTween.MoveTo(right, centerPosition.position, time);
			
			iTween.RotateTo(jkr1, rightFlag.rotation.eulerAngles, time);
			iTween.RotateTo(left, leftOut.transform.rotation.eulerAngles, time);
			iTween.RotateTo(center, leftFlag.transform.rotation.eulerAngles, time);
			iTween.RotateTo(right, centerPosition.transform.rotation.eulerAngles, time);
			
			left.name = "joker";
			center.name = "left"; 
			
			right.name = "center";
			jkr1.name = "right";
			index++;
			
		}


		
		iTween.MoveTo(this.gameObject, iTween.Hash("position", transform.position,
		                                           "onComplete", "destroyTextures", "time", time / 3 ,"onCompleteTarget", this.gameObject));


		if (index < 0) index = competitions.Count - 1;
		index %= competitions.Count;
		loadJTexture(2);

		
		setClickName(left);
		setClickName(right);
		setClickName(center);
		setClickName(jkr1);
		setClickName(jkr2);
	}
}
