/*
 * Shows a new score on this object's UILabel and on an optional second label. When the score rises
 * by exactly one or two, it also pops up a scaling, fading "+1" or "+2" object.
 */
using UnityEngine;

public class LabelManager : MonoBehaviour {
	UILabel label;
	public UILabel otherLabel;
	public GameObject plusone,plustwo;

	// Use this for initialization
	void Start () {
	
	}
	
	public void ValueUpdate (int val) {	
		// The label is looked up on the first call and then reused.
		if (!label) {
			label = this.GetComponent<UILabel> ();
		}
		if (label && plusone && plustwo) {
			int oldscore = 0;
			// If the text does not parse, oldscore stays 0, so an empty label updated to 2 gives
			// dif 2 and shows plustwo.
			int.TryParse(label.text, out oldscore);
			int dif = val - oldscore;
			if (dif == 1 || dif == 2) {
				GameObject display = Instantiate( (dif==1)?plusone:plustwo, transform.position, transform.rotation) as GameObject;
				display.transform.parent = gameObject.transform;
				// The popup grows from zero to full size over 1.5 s, fades out over the next 0.5
				// s, and is destroyed at 5 s.
				display.transform.localScale = new Vector3(0,0,0);
				iTween.ScaleTo(display, new Vector3(1,1,1),1.5f);
				iTween.ColorTo(display, iTween.Hash ("color", new Color(0,0,0,0), "delay", 1.5f, "time", 0.5f));
				Destroy(display, 5.0f);
			}
		}
		if (label) {
			label.text = val.ToString ();
		}
		if (otherLabel && Strings.isReady ()) {
			otherLabel.text = val.ToString ()+" "+Strings.getString ("goals");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
