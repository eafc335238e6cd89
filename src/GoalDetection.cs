/*
 * Turns a ball entering the goal trigger into a score, adding extra balls when a GoalZone reported
 * a hit just before.
 */
using UnityEngine;

public class GoalDetection : MonoBehaviour
{
	string	lastEvent;
	float	lastEventTime;
	public	GameManager	manager;

	public	GameObject	particle;
	
	void	Start()
	{
	
	}
	
	void	OnTriggerEnter(Collider other)
	{	
		if (other.tag != "Ball")
			return ;
		BallFlickV2 b = other.GetComponent<BallFlickV2>();
		
		if (b)
		{

			int n = 1;
			
			// Only zone events within 0.5 s count: a lucarne adds 2, a poteau or a transversal
			// adds 1, so a post hit 0.3 s earlier gives OK(2).
			if (Time.time - lastEventTime < 0.5f)
			{
				if (lastEvent == "lucarne")
				{
					Stats.incStat(Stats.LUCARNES, 1);
					n += 2;
				}
				if (lastEvent == "poteau")
				{
					Stats.incStat(Stats.POTEAU, 1);
					n += 1;
				}
				if (lastEvent == "transversal")
				{
					Stats.incStat(Stats.TRANSVERSALE, 1);
					n += 1;
				}
				if (!VeryFirstMenuManager.arcadeMode)
					UISpawner.display(lastEvent, 1f);
			}
			
			manager.OK(n);
			
			b.OK();
			
			GameObject	go = Instantiate(particle, other.transform.position + transform.forward * 4.0f, Quaternion.Euler(Vector3.zero))
				as GameObject;
			
			Destroy(go, 1.0f);
		}
	}
	
	void	Update()
	{
	
	}
	
	public	void	OnEvent(string e)
	{
		lastEvent = e;
		lastEventTime = Time.time;
	}
}
