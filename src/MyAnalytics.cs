/*
 * Forwards analytics to AndroidGoogleAnalytics: tracking starts on Awake, and every event carries
 * the scene last passed to sendScene.
 */
using UnityEngine;

public class MyAnalytics : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by all callers; sendEvent passes it as the third argument of each
	/// event.
	/// </summary>
	private static string currentScene = string.Empty; 

	// Use this for initialization
	void Awake () {
		Debug.Log("starting analytics");
		Singletone<AndroidGoogleAnalytics>.instance.StartTracking();
	}
	
	void Start () {
	
	}

	public static void sendScene(string scene) {
		currentScene = scene;
		Singletone<AndroidGoogleAnalytics>.instance.SendView(scene);
	}

	public static void sendEvent(string cat, string action) {
		Singletone<AndroidGoogleAnalytics>.instance.SendEvent(cat, action, currentScene);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
