using UnityEngine;

/// <summary>
/// Holds the title and value labels for one stat row. It has no behavior of its own.
/// </summary>
public class ItemStat : MonoBehaviour {
	public UILabel title;
	public UILabel value;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
