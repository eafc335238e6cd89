/*
 * Forwards a click to whichever menu manager sits on the main camera, checking MenuManager, then
 * FirstMenuManager, then VeryFirstMenuManager, and passes this object's element name and index.
 */
using UnityEngine;

public class MenuElement : MonoBehaviour {
	public string element;
	public int index;
	// Use this for initialization
	void Start () {
	
	}
	
	private void OnClick(){
		if(Camera.main.GetComponent<MenuManager>()){
			Camera.main.GetComponent<MenuManager>().OnClick(element, index);
		}else if(Camera.main.GetComponent<FirstMenuManager>()){
			Camera.main.GetComponent<FirstMenuManager>().OnClick(element,index);
		}else if(Camera.main.GetComponent<VeryFirstMenuManager>()){
			Camera.main.GetComponent<VeryFirstMenuManager>().OnClick(element,index);
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
