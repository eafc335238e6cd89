/*
 * Relays a click to obj by invoking, through reflection, the non-public parameterless OnClick
 * declared on each of its MonoBehaviours; components without one are skipped.
 */
using UnityEngine;
using System;
using System.Reflection;

public class OnClickCallClick : MonoBehaviour {
	public GameObject obj;
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnClick(){
		MonoBehaviour[] methodContainers = obj.GetComponents<MonoBehaviour > ();
		
		
		foreach(MonoBehaviour mb in methodContainers ){
			
			Type type = mb.GetType ();
			// A public OnClick is not matched by these flags.
			MethodInfo mi = type.GetMethod ("OnClick",
			                                BindingFlags.NonPublic | BindingFlags.Instance);
			if (mi != null) {
				mi.Invoke (mb, null);
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
