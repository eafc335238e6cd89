using UnityEngine;

public class OnBackPressed : MonoBehaviour {

	public bool shouldQuit = false;

	public string levelToLoad;
	// Use this for initialization
	void Start () {
	
	}

	public void onBackPressed(){
		if(shouldQuit){
			Application.Quit();
		}else{
			Application.LoadLevel(levelToLoad);

		}
	}
	// Update is called once per frame
	void Update () {
		// On Android the back button arrives as Escape.
		if(Input.GetKeyDown(KeyCode.Escape)){
			onBackPressed();
		}
	}
}
