// Stands in for the Android native plug-in (events, Facebook, analytics, push, rating, AdMob):
// plain, it logs what it receives and answers as a working device would.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent {
	public object data;
	public EventDispatcher dispatcher;

	public CEvent(object data, EventDispatcher dispatcher) { this.data = data; this.dispatcher = dispatcher; }
}

// Named events with listeners that take no argument or the CEvent.
public class EventDispatcher : MonoBehaviour {
	Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	List<Delegate> of(string name) {
		List<Delegate> l;
		if (!listeners.TryGetValue(name, out l)) listeners[name] = l = new List<Delegate>();
		return l;
	}

	public void addEventListener(string name, EventHandlerFunction f) { of(name).Add(f); }
	public void addEventListener(string name, DataEventHandlerFunction f) { of(name).Add(f); }
	public void removeEventListener(string name, DataEventHandlerFunction f) { of(name).Remove(f); }

	// A listener may remove itself while the event is dispatched.
	public void dispatch(string name, object data = null) {
		CEvent e = new CEvent(data, this);
		foreach (Delegate d in of(name).ToArray()) {
			if (d is EventHandlerFunction) ((EventHandlerFunction)d)();
			else ((DataEventHandlerFunction)d)(e);
		}
	}
}

// One instance per type, made on first use on a kept GameObject.
public static class Singletone<T> where T : MonoBehaviour {
	static T made;

	public static T instance {
		get {
			if (made == null) {
				GameObject go = new GameObject(typeof(T).Name);
				UnityEngine.Object.DontDestroyOnLoad(go);
				made = go.AddComponent<T>();
			}
			return made;
		}
	}
}

public enum FacebookProfileImageSize { large, square }

public class FacebookUserInfo {
	public void LoadProfileImage(FacebookProfileImageSize size) { Debug.Log("Facebook LoadProfileImage " + size); }
}

public class SPFacebook : EventDispatcher {
	public bool IsLoggedIn;
	public FacebookUserInfo userInfo = new FacebookUserInfo();
	public List<FacebookUserInfo> friendsList = new List<FacebookUserInfo>();

	public void Init() {
		Debug.Log("Facebook Init");
		dispatch("facebook_inited");
	}

	/// <summary>
	/// Login succeeds at once, whatever the scopes, with no login dialog or network call; the
	/// Facebook SDK's login can fail or be cancelled.
	/// </summary>
	public void Login(string scopes) {
		Debug.Log("Facebook Login " + scopes);
		IsLoggedIn = true;
		dispatch("authentication_succeeded");
	}

	public void Logout() {
		Debug.Log("Facebook Logout");
		IsLoggedIn = false;
	}

	public void Post(string toId, string link, string name, string caption, string description, string picture, string actionName, string actionLink, string reference) {
		Debug.Log("Facebook Post " + string.Join(" | ", toId, link, name, caption, description, picture, actionName, actionLink, reference));
		dispatch("post_succeeded");
	}

	public void PostImage(string caption, Texture2D image) {
		Debug.Log("Facebook PostImage " + caption + " " + image.width + "x" + image.height);
		dispatch("post_succeeded");
	}
}

public class AndroidGoogleAnalytics : MonoBehaviour {
	public void StartTracking() { Debug.Log("Analytics StartTracking"); }
	public void SendView(string screen) { Debug.Log("Analytics SendView " + screen); }
	public void SendEvent(string category, string action, string label) { Debug.Log("Analytics SendEvent " + category + " " + action + " " + label); }
}

public class GoogleCloudMessageService : EventDispatcher {
	public string registrationId;

	/// <summary>
	/// The id is built from the sender id and no service is contacted; Google Cloud Messaging hands
	/// out the registration id from its servers.
	/// </summary>
	public void RgisterDevice(string senderId) {
		Debug.Log("GCM RgisterDevice " + senderId);
		registrationId = "registration-" + senderId;
		dispatch("cloud_message_service_registration_recived");
	}
}

// The rating dialog: logged, then dismissed on the next frame, which dispatches "complete".
public class AndroidRateUsPopUp : EventDispatcher {
	public static AndroidRateUsPopUp Create(string title, string message, string url) {
		Debug.Log("RateUs dialog " + title + " | " + message + " | " + url);
		GameObject go = new GameObject("AndroidRateUsPopUp");
		DontDestroyOnLoad(go);
		return go.AddComponent<AndroidRateUsPopUp>();
	}

	void Start() {
		dispatch("complete");
		Destroy(gameObject);
	}
}

public class AndroidAdMobBannerInterstitial : MonoBehaviour {
	public void ShowBanner() { Debug.Log("AdMob interstitial ShowBanner"); }
}
