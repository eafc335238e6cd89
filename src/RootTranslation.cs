using UnityEngine;

public class RootTranslation : MonoBehaviour {
	// Use this for initialization

	void Start () {
		Strings.init(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
}
