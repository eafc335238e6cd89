using UnityEngine;

public class OnTouch : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Any click on this object quits the app. The editor ignores Application.Quit.
	/// </summary>
	void OnClick () {
		Debug.Log ("quit");
		Application.Quit();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
