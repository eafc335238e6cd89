using UnityEngine;

public class ZoneGoalTrigger : MonoBehaviour {
	private KeeperController keeper;
	public string message;

	// Use this for initialization
	void Start () {
		// Needs an object tagged Keeper carrying a KeeperController when the scene starts.
		keeper = GameObject.FindGameObjectWithTag ("Keeper").GetComponent<KeeperController> ();	
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Ball") {
			// The ball's position and velocity form a ray along its path; the ball must have a
			// Rigidbody.
			keeper.handleTrigger (message, new Ray (other.transform.position, other.rigidbody.velocity));
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}
