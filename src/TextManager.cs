using UnityEngine;

public class TextManager : MonoBehaviour {
	
	float hideMe;
	// Use this for initialization
	void Start () {
		Hide ();
		hideMe = Time.time;
		
	}
	
	void Hide () {
		GetComponent<TextMesh> ().text = string.Empty;
	}
	
	public void Show () {
		Debug.Log ("show");
		GetComponent<TextMesh> ().text = "GOAL";
		// The text stays for one second, until Update sees Time.time pass hideMe; Start sets
		// hideMe to now, so it begins hidden.
		hideMe = Time.time + 1f; 
	}
	
	// Update is called once per frame
	void Update () {
		if (hideMe < Time.time) {
			Hide ();
		}
	}
}
