/*
 * Shows a custom ad as a title and a content label. The content scrolls left while it has text,
 * and the backing sprite is visible only then; updateAd pulls both texts from CustomAd.
 */
using UnityEngine;

public class AdDisplay : MonoBehaviour {
	public UILabel title;
	public UILabel content;

	private Vector3 start;
	private UISlicedSprite texture;
	// Use this for initialization
	void Start () {
		texture = GetComponentInChildren<UISlicedSprite>();
		texture.alpha = 0.0f;
		start = content.transform.position;
	}
	// Update is called once per frame
	void Update () {
		if(content.text.Length > 0){
			texture.alpha = 1;
			content.transform.position -= Vector3.right * Time.deltaTime * 0.06f;
		}else{
			texture.alpha = 0;
		}
	}

	public void updateAd(){
		title.text = CustomAd.TITLE;
		content.text = CustomAd.CONTENT;
		// When the title is non-empty, the content is repeated to give six space-separated copies;
		// an empty title leaves a single copy.
		for(int i=0;title.text.Length > 0 && i<5;i++){
			content.text += " "+CustomAd.CONTENT;
		}
	}
}
