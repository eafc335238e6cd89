/*
 * One row of the match list. FirstMenuManager fills its public fields after creating it, and
 * Update writes them into the labels. A click hands the row to the FirstMenuManager on the main
 * camera.
 */
using UnityEngine;
using System.Collections;

public class ListItem : MonoBehaviour {

	private FirstMenuManager manager;

	public int cid;
	public int team_id_1;
	public int score_1;
	
	
	public int team_id_2;
	public int score_2;

    private bool scoreHidden = false;
	
	public UILabel label_1, label_2, label_score;
    public string date;
    public UILabel date_label;

	public GameObject flag;

	public int l_type_1 = Team.T_FLAG;

	public int l_type_2 = Team.T_FLAG;

	public System.Collections.ArrayList color_1 = new System.Collections.ArrayList();

	public System.Collections.ArrayList color_2 = new System.Collections.ArrayList();

	public string team_name_1 = string.Empty;
	public string team_name_2 = string.Empty;
	
	public string tag_1 = string.Empty;
	public string tag_2 = string.Empty;

	/// <summary>
	/// When true, the matching team name is shortened by MenuManager.cutToFit before being shown.
	/// </summary>
	private bool wrap_1 = true,wrap_2 = true;

	// Use this for initialization
	void Start () {
		manager = Camera.main.GetComponent<FirstMenuManager>();


	}

    public void hideScore()
    {
        scoreHidden = true;
    }
	
	private void OnClick() {
		if (manager != null) {
			manager.OnItemClick(this);
		}
	}


	public void setColor(int idx, Color color) {

		if (idx == 0) {
			label_1.color = color;
		} else {
			label_2.color = color;
		}
	}

	public void setWrap(int idx,bool b) {
		if (idx == 0) {
			wrap_1 = b;
		} else {
			wrap_2 = b;
		}
	}
	
	/// <summary>
	/// Also points the child drag handle at the new parent, so dragging the row moves the whole
	/// list.
	/// </summary>
	public void setParent(Transform parent) {
		transform.parent = parent;
		gameObject.GetComponentInChildren<UIDragObject>().target = parent;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateDisplay();
	}

	/// <summary>
	/// Works only while label_1 is empty, so the text is built once; later changes to names, scores
	/// or hideScore do not show. Each label gets the upper-case name and, unless the score is
	/// hidden, the score on a second line.
	/// </summary>
	public void UpdateDisplay() {
		
		if (label_1.text != string.Empty) {
			return;
		}

		string text = wrap_1 ? MenuManager.cutToFit(team_name_1).ToUpper() : team_name_1.ToUpper();

		label_1.text = text + (scoreHidden ? string.Empty : "\n" + score_1);
		
		text = wrap_2 ? MenuManager.cutToFit(team_name_2).ToUpper() : team_name_2.ToUpper();
		
		label_2.text = text + (scoreHidden ? string.Empty : "\n" + score_2);


		if (label_score != null) {
			label_score.text = score_1 + "";
		}



		if (date_label != null) {
			date_label.text = date;
		}
	}


}
