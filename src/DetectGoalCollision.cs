/*
 * Marks the parent KeeperController as touched on any collision.
 */
using UnityEngine;

public class DetectGoalCollision : MonoBehaviour {
	void OnCollisionEnter(Collision col){
		GetComponentInParent<KeeperController>().getTouchedByBall = true;
	}
}
