using UnityEngine;

public class Bonus : MonoBehaviour {

    public UILabel value;

    public UISlicedSprite sprite;
    public UISlicedSprite nosprite;

	// Use this for initialization
	void Start () {
        // Starts locked, with only the placeholder visible until Show swaps them.
        sprite.alpha = 0.0f;
        nosprite.alpha = 1.0f;
	}

    public void Show()
    {
        sprite.alpha = 1.0f;
        nosprite.alpha = 0.0f; 
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
