/*
 * On start, initializes and starts the WPresage plugin, then asks it to serve an "interstitial" ad
 * through a handler whose callbacks only log whether an ad was found; a log line marks each step.
 */
using UnityEngine;

public class PresageScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The plugin calls run in a fixed order: Initialize, then Start, then AdToServe with the
		// handler.
		WPresage.Initialize();	
		Debug.Log("----------------------- INIT -----------------------");		
		WPresage.Start();
		Debug.Log("----------------------- START -----------------------");		
		WPresage.WHandler handler = new WHandlerImpl();		
		Debug.Log("----------------------- CREATE -----------------------");
		Debug.Log("----------------------- " + handler + "-----------------------");
		WPresage.AdToServe("interstitial", handler);			
		Debug.Log("------------------------ ADDTOSERVE -----------------------");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/// <summary>
/// Both callbacks only write a log line and take no other action.
/// </summary>
public class WHandlerImpl : WPresage.WHandler
{
	public void OnAdNotFoundHandler ()
	{
		Debug.Log("----------------------- onAdNotFoundHandler -----------------------");
	}
	
	public void OnAdFoundHandler ()
	{
		Debug.Log("----------------------- onAdFoundHandler -----------------------");
	}
}
