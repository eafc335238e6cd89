/*
 * On Google Play builds, records the system language, subscribes to the cloud messaging
 * registration events in Awake, and registers the device with SENDER_ID in Start. Awake runs
 * before Start, so the listeners are attached before registration begins. A successful
 * registration posts the registration id and team data to the server, then clears the shared first
 * flag so later instances skip subscribing.
 */
using UnityEngine;

public class PushNotification : MonoBehaviour {

	public const string	SENDER_ID					= "YOUR_GCM_SENDER_ID";
	public static bool first = true;

	void Awake()
	{
		if(!Team.isGooglePlay()) return;
		// Team.LANGUAGE is appended as "lan" to every URL.POST body, so it is set before any
		// request from this build.
		Team.LANGUAGE = ""+Application.systemLanguage;
		{
			if(first)
			{
			
				// Listeners are attached only while first is true; it turns false once a
				// registration succeeds.
				Singletone<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_failed" , new EventHandlerFunction(OnRegFailed));
				Singletone<GoogleCloudMessageService>.instance.addEventListener("cloud_message_service_registration_recived" , new EventHandlerFunction(OnRegistered));
			}
		}
	}

	void Start () {
	
		if(!Team.isGooglePlay()) return;
		Singletone<GoogleCloudMessageService>.instance.RgisterDevice(SENDER_ID);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnRegFailed()
	{

	}

	void OnRegistered()
	{
		Debug.Log("android Register ID: " + Singletone<GoogleCloudMessageService>.instance.registrationId);
		// ASYNCPOST sends the request on a new thread; the body is the team query string followed
		// by "&did=" and the registration id.
		URL.ASYNCPOST(URL.HOST+"index.php/kickchallenge/registerdevice", CustomAd.getTeams()+"&did="+Singletone<GoogleCloudMessageService>.instance.registrationId);
		first = false;
	}

	void OnTokenReceived(CEvent e)
	{
		
	}
	
}
