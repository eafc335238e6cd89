/*
 * Keeps every child rigidbody kinematic until a collider tagged "Ball" enters the trigger, then
 * hands them all to physics so the body falls as a ragdoll.
 */
using UnityEngine;

public class Ragdoll : MonoBehaviour {
	void Start() {
		Rigidbody[] ragdollComponents = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody p in ragdollComponents) {
			p.isKinematic = true;
		}
	}
	
	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag != "Ball")
			return;
		Rigidbody[] ragdollComponents = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody p in ragdollComponents) {
			p.isKinematic = false;
		}

	}

	// Update is called once per frame
	void Update () {
	
	}

}
