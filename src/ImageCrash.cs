using UnityEngine;

public class ImageCrash : MonoBehaviour {

	private Vector3 startPosition;
	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
		// Pushed back 2 units on z at start. Crash returns it to its local start after a 1 s
		// delay, over 1 s.
		transform.position -= Vector3.forward * 2.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Crash(){
		iTween.MoveTo(gameObject, iTween.Hash("position", startPosition,"islocal", true, "time", 1.0f,"delay",1.0f , "easetype", iTween.EaseType.easeOutBounce ));
	}
}
