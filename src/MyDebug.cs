using UnityEngine;

public class MyDebug : MonoBehaviour {

	public UILabel debugLabel;
	// Use this for initialization
	private static UILabel label = null;
	void Start () {
		label = debugLabel;
		debugLabel.alpha = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public static void Log(string str)
	{
		// Does nothing until a MyDebug has started and stored its label; each call replaces the
		// previous text.
		if(label)
		{
			label.alpha = 1.0f;
			label.text = str;
		}
	}
}
