// Stands in for the Presage ads plug-in: no ad is served here, calls are logged.
using UnityEngine;

public class WPresage {
	public interface WHandler {
		void OnAdFoundHandler();
		void OnAdNotFoundHandler();
	}

	public static void Initialize() { Debug.Log("WPresage Initialize"); }

	public static void Start() { Debug.Log("WPresage Start"); }

	public static void AdToServe(string type, WHandler handler) {
		Debug.Log("WPresage AdToServe " + type);
		handler.OnAdNotFoundHandler();
	}
}
