using UnityEngine;

public class ButtonClash : MonoBehaviour {

	private Vector3 startPosition;
	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
		// Starts offset to the right in proportion to its local x. Clash bounces it back to the
		// saved local position over 2 s.
		transform.position += Vector3.right * startPosition.x * 0.008f;
	}
	public void Clash(){
		iTween.MoveTo(gameObject, iTween.Hash("position", startPosition,"islocal", true, "time", 2f,"easetype", iTween.EaseType.easeOutBounce ));
	}
	// Update is called once per frame
	void Update () {
	
	}
}
