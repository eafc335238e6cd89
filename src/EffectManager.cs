/*
 * Spawns and removes particle effects on the balls, the keeper and the target, reading their
 * objects from the GameManager and TargetAndBonusManager on the same GameObject. The public bonus
 * flags decide which ball effect displayBallEffect starts. freezeKeeper and killKeeper change the
 * keeper's state and, through Invoke, schedule their own undo (unfreezeKeeper, rezKeeper)
 * bonusTimer seconds later. Ball effects wait half a second and are then parented to the ball so
 * they travel with it.
 */
using UnityEngine;
using System.Collections;

public class EffectManager : MonoBehaviour {
	
	public GameObject targetBoomEffect;
	public GameObject fireEffect;
	public GameObject iceEffect;
	public GameObject deathEffect;
	public GameObject arcaneEffect;
	public GameObject iceBlock;
	public GameObject iceExpo;
	public GameObject deathExplo;
	public GameObject holyPop;
	public GameObject grave;
	public GameObject area;
	/// <summary>
	/// Each handle holds the latest instance of its effect so a later call can destroy it; a new
	/// spawn overwrites the handle.
	/// </summary>
	GameObject destructionParticle;
	GameObject fireParticle;
	GameObject iceParticle;
	GameObject deathParticle;
	GameObject arcaneParticle;
	GameObject iceBlockParticle;
	GameObject iceExplosionParticle;
	GameObject deathExplosionParticle;
	GameObject holyPopParticle;
	GameObject graveParticle;
	GameObject areaParticle;
	/// <summary>
	/// These two are assigned only when displayBallArea runs with isTriple set.
	/// </summary>
	public GameObject areaParticle1;
	public GameObject areaParticle2;
	
	public bool isOnFire = false;
	public bool isFrozen = false;
	public bool isUnholy = false;
	public bool isSuperSaiyan = false;
	public bool isTriple = false;
	public bool keeperIsFrozen = false;
	public bool keeperIsDead = false;
	/// <summary>
	/// Seconds until unfreezeKeeper or rezKeeper runs; with 10 the keeper stays frozen or dead for
	/// 10 seconds.
	/// </summary>
	public int bonusTimer = 10;
	
	/// <summary>
	/// Each marker takes the ball's x and z but sits at a fixed height of 0.1, so it lies flat
	/// under the ball rather than at its height.
	/// </summary>
	public void displayBallArea () {
		Vector3 areaPos;
		areaPos.x = GetComponent<GameManager>().meBall.transform.position.x;
		areaPos.y = 0.1f;
		areaPos.z = GetComponent<GameManager>().meBall.transform.position.z;
		areaParticle = Instantiate (area, areaPos, Quaternion.identity) as GameObject;

		if (isTriple) {
			Vector3 areaPos1;
			areaPos1.x = GetComponent<GameManager>().meBall1.transform.position.x;
			areaPos1.y = 0.1f;
			areaPos1.z = GetComponent<GameManager>().meBall1.transform.position.z;
			areaParticle1 = Instantiate (area, areaPos1, Quaternion.identity) as GameObject;
			Vector3 areaPos2;
			areaPos2.x = GetComponent<GameManager>().meBall2.transform.position.x;
			areaPos2.y = 0.1f;
			areaPos2.z = GetComponent<GameManager>().meBall2.transform.position.z;
			areaParticle2 = Instantiate (area, areaPos2, Quaternion.identity) as GameObject;
		}
	}
	
	public void disableBallArea()	{
		// Only the main ball's marker is removed here.
		Destroy (areaParticle);
	}
	
	/// <summary>
	/// The flags are tested in the order fire, frozen, unholy, super saiyan, and the first true one
	/// wins, so at most one effect starts per call.
	/// </summary>
	public void displayBallEffect () {
		if (isOnFire) {
			StartCoroutine (fireEffectDisplay());
		}
		else if (isFrozen) {
			StartCoroutine(iceEffectDisplay());
		}
		else if (isUnholy) {
			StartCoroutine(deathEffectDisplay());
		}
		else if (isSuperSaiyan) {
			StartCoroutine(arcaneEffectDisplay());
		}
	}
	
	public void freezeKeeper () {
		// Both effects spawn at the keeper's "animations" child; only the ice block is parented to
		// the keeper and follows it.
		iceExplosionParticle = Instantiate (iceExpo, GetComponent<GameManager>().keeper.transform.FindChild("animations").position, Quaternion.identity) as GameObject;
		iceBlockParticle = Instantiate (iceBlock, GetComponent<GameManager>().keeper.transform.FindChild("animations").position, Quaternion.identity) as GameObject;
		iceBlockParticle.transform.parent = GetComponent<GameManager>().keeper.transform;
		// Turning off the first BoxCollider found under the keeper stops it colliding while
		// frozen; unfreezeKeeper turns it back on.
		GetComponent<GameManager>().keeper.GetComponentInChildren<BoxCollider>().enabled = false;
		keeperIsFrozen = true;
		Invoke ("unfreezeKeeper",bonusTimer);
	}
	
	public void killKeeper () {
		// The explosion is raised 5 units above the "animations" child, while the grave sits at
		// its position.
		Vector3 positionParticle = new Vector3(GetComponent<GameManager>().keeper.transform.FindChild("animations").position.x,GetComponent<GameManager>().keeper.transform.FindChild("animations").position.y + 5,GetComponent<GameManager>().keeper.transform.FindChild("animations").position.z);
		deathExplosionParticle = Instantiate (deathExplo, positionParticle, Quaternion.identity) as GameObject;
		graveParticle = Instantiate(grave, GetComponent<GameManager>().keeper.transform.FindChild("animations").position, Quaternion.identity) as GameObject;
		// Hiding the "animations" child hides the keeper model until rezKeeper reactivates it.
		GetComponent<GameManager>().keeper.transform.FindChild("animations").gameObject.SetActive(false);
		keeperIsDead = true;
		Invoke ("rezKeeper",bonusTimer);
	}
	
	public void rezKeeper () {
		Destroy (graveParticle);
		GetComponent<GameManager>().keeper.transform.FindChild("animations").gameObject.SetActive(true);
		holyPopParticle = Instantiate (holyPop, GetComponent<GameManager>().keeper.transform.FindChild("animations").position, Quaternion.identity) as GameObject;
		keeperIsDead = false;
	}
	
	public void unfreezeKeeper () {
		Destroy (iceBlockParticle);
		GetComponent<GameManager>().keeper.GetComponentInChildren<BoxCollider>().enabled = true;
		keeperIsFrozen = false;
	}
	
	/// <summary>
	/// Must be run with StartCoroutine; the explosion appears at the target's position and is
	/// destroyed 2 seconds later.
	/// </summary>
	public IEnumerator displayDestructionEffect () {
		destructionParticle = Instantiate (targetBoomEffect,GetComponent<TargetAndBonusManager>().target.transform.position, Quaternion.identity) as GameObject;
		yield return new WaitForSeconds (2.0f);
		Destroy (destructionParticle);
	}
	
	public IEnumerator fireEffectDisplay () {
		yield return new WaitForSeconds (0.5f);
		fireParticle = Instantiate (fireEffect, GetComponent<GameManager>().meBall.transform.position, Quaternion.identity) as GameObject;
		fireParticle.transform.parent = GetComponent<GameManager>().meBall.transform;
	}
	
	public IEnumerator iceEffectDisplay () {
		yield return new WaitForSeconds (0.5f);
		iceParticle = Instantiate (iceEffect, GetComponent<GameManager>().meBall.transform.position, Quaternion.identity) as GameObject;
		iceParticle.transform.parent = GetComponent<GameManager>().meBall.transform;
	}
	
	public IEnumerator deathEffectDisplay () {
		yield return new WaitForSeconds (0.5f);
		deathParticle = Instantiate (deathEffect, GetComponent<GameManager>().meBall.transform.position, Quaternion.identity) as GameObject;
		deathParticle.transform.parent = GetComponent<GameManager>().meBall.transform;
	}
	
	public IEnumerator arcaneEffectDisplay () {
		yield return new WaitForSeconds (0.5f);
		arcaneParticle = Instantiate (arcaneEffect, GetComponent<GameManager>().meBall.transform.position, Quaternion.identity) as GameObject;
		arcaneParticle.transform.parent = GetComponent<GameManager>().meBall.transform;
		// Besides the visual, this bonus sets autoShoot on the ball's BallFlickV2, after the same
		// half-second delay.
		GetComponent<GameManager>().meBall.GetComponent<BallFlickV2>().autoShoot = true;
	}
	/// <summary>
	/// Clears only the flag; existing area markers are not touched.
	/// </summary>
	public void disableTripleShot()
	{
		isTriple = false;
	}
}
