using UnityEngine;

public class mBackButton : MonoBehaviour {

	OnBackPressed script;
	// Use this for initialization
	void Start () {
		script = Camera.main.GetComponent<OnBackPressed>();
	}

	void OnClick()
	{
		// Falls back to GameManager on the main camera when no OnBackPressed component was found
		// at Start.
		if(script != null)
			script.onBackPressed();
		else if(Camera.main.GetComponent<GameManager>())
			Camera.main.GetComponent<GameManager>().onBackPressed();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
