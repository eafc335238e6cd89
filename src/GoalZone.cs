/*
 * Forwards ball hits on one goal part to GoalDetection under its key. The object named Poteau also
 * drives two neon renderers. In arcade mode each counted collision blinks them, and while the
 * shared nbPotHit is zero, Update keeps them off and restores the stored color.
 */
using UnityEngine;
using System.Collections;

public class GoalZone : MonoBehaviour
{
	public GoalDetection	goal;

	public	string		key;

	public static	int nbPotHit;

	public	static	Color color;

	Component[]	NeonTab;



	void	Start() {

		// nbPotHit is static, so the Start of each GoalZone resets the shared count.
		nbPotHit = 0;

		if (name == "Poteau") {

			NeonTab = GetComponentsInChildren<MeshRenderer>();

			NeonTab[1].GetComponent<MeshRenderer>().material.SetColor("_Color", Color.cyan);

			color = Color.cyan;

		}
	}
	
	void	OnTriggerEnter(Collider o)
	{
		// Trigger entries are filtered to balls, but collisions below report any collider.
		if (o.tag != "Ball")
			return ;

		goal.OnEvent(key);
	}

	void	OnCollisionEnter(Collision col){
		goal.OnEvent (key);

		if (VeryFirstMenuManager.arcadeMode && name == "Poteau") {
			PoteauManager();
		}
	}


	void PoteauManager(){
		// A hit counts only while renderer 1 is off; blink leaves it lit, so later hits are
		// ignored until it is turned off again.
		if (!NeonTab[1].GetComponent<MeshRenderer>().enabled) {
			StartCoroutine(blink());
			nbPotHit += 1;
		}
	}
			
	
	/// <summary>
	/// Toggles the pair at 0.1 s steps, about 0.6 s in all, and ends with both renderers on.
	/// </summary>
	IEnumerator	blink(){

		NeonTab[1].GetComponent<MeshRenderer>().enabled = true;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		
		NeonTab[1].GetComponent<MeshRenderer>().enabled = false;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = false;
		
		yield return new WaitForSeconds(0.1f);
		
		NeonTab[1].GetComponent<MeshRenderer>().enabled = true;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		
		NeonTab[1].GetComponent<MeshRenderer>().enabled = false;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = false;
		
		yield return new WaitForSeconds(0.1f);
		
		NeonTab[1].GetComponent<MeshRenderer>().enabled = true;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		
		NeonTab[1].GetComponent<MeshRenderer>().enabled = false;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = false;
		
		yield return new WaitForSeconds(0.1f);

		NeonTab[1].GetComponent<MeshRenderer>().enabled = true;
		NeonTab[2].GetComponent<MeshRenderer>().enabled = true;




	}

	void	Update()
	{
		if (name == "Poteau" && nbPotHit == 0)
			if (NeonTab[1].GetComponent<MeshRenderer>().enabled)
				{
					NeonTab[1].GetComponent<MeshRenderer>().enabled = false;
					NeonTab[2].GetComponent<MeshRenderer>().enabled = false;
					NeonTab[1].GetComponent<MeshRenderer>().material.SetColor("_Color", color);
				}

	}
}
