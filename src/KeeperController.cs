/*
 * Moves and animates the goalkeeper. Arrow keys, and a drift back toward translationWall, trigger
 * sideways strafes, and handleTrigger turns a ball ray into a dive toward the point where the ray
 * crosses translationWall.
 */
using UnityEngine;

public class KeeperController : MonoBehaviour
{
	public	bool		getTouchedByBall;

	bool				stupid = true;
	public	Collider	translationWall;

	Animation			anim;	

	float				far = 5.7f;
	float				close;

	float				stupidSpeed = 0.5f;

	float				lowShotHeight = 2.5f;

	public	float		keeperSpeed;

	void	Start()
	{
		anim = animation;
	}
	
	void	Update()
	{

		if (Input.GetKeyDown(KeyCode.LeftArrow))
			strafe(false);
		if (Input.GetKeyDown(KeyCode.RightArrow))
			strafe(true);

		 

		// b is measured from one unit to the keeper's right; when that point is farther from the
		// wall, strafe(true) steps 2.5 to the left, so the strafe heads toward the wall.
		if (Vector3.Distance(transform.position, translationWall.transform.position) > 3.0f )
		{
			Vector3	v = translationWall.transform.position - transform.position;
			
			Vector3	b = v - transform.right;
			
			
			strafe(v.magnitude < b.magnitude);
		}

	}
	
	string	getAnimation(float distance, bool right)
	{
		if (distance > far && right)
			return ("save_aerial_right");
		else if (distance > far && !right)
			return ("save_aerial_left");
		
		else if (distance > close && right)
			return ("save_mid_right");
		else if (distance > close && !right)
			return ("save_mid_left");
		
		return ("save_overhead");
	}
	
	public	void	strafe(bool left)
	{
		// Any playing animation blocks a strafe, so a dive is not cut short.
		if (anim.isPlaying)
			return ;

		float		delta = 0.6f;
		float		diff = 2.5f;

		if (left)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position - (transform.right * diff), "speed", delta ));
			anim.Play("move_squat_right");
		}else
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", transform.position + (transform.right * diff), "speed", delta ));
			anim.Play("move_squat_left");
		}
	}


	public	void	handleTrigger(string animationString, Ray ray)
	{
		// Once more than 10 goals are recorded, stupid is cleared for this keeper and stays
		// cleared.
		if (Stats.getStatValue(Stats.BUTS) > 10)
			stupid = false;

		RaycastHit hit;
		
		if (translationWall.Raycast(ray, out hit, 100f))
		{
			Vector3	a = hit.point;

			a.y = transform.position.y;

			bool	right = transform.position.x < a.x;
			
			foreach(AnimationState s in anim)
			{
				s.speed = 1f;
			}

			Vector3		v = a - transform.position;

			float	mag = Mathf.Abs(hit.point.y - a.y);
			
			// Shots less than 2.5 above keeper height play faster and aim straight at the hit
			// point, since v is zeroed.
			bool	clear = (mag < lowShotHeight);
			
			if (clear)
			{
				foreach(AnimationState s in anim)
				{
					s.speed = 1.7f;
				}
				
				v = Vector3.zero;
			}
			
			
			
			
			// close keeps its default of 0, so heights up to 5.7 pick a mid save: a hit 3 above on
			// the right plays save_mid_right.
			anim.Play(getAnimation(mag, right));
			
			
			anim.PlayQueued("stance");
			
			v.Normalize();
			
			float	limit = 0.3f;
			float	speed = 3.0f * keeperSpeed * (stupid ? stupidSpeed : 1);
			
			if (mag > far)
			{
				limit = 0.5f;
				speed = 4.0f * keeperSpeed * (stupid ? stupidSpeed : 1);
			}

			// Stops short of the point by 0.3, or 0.5 above far, both halved while stupid, at a
			// speed that is halved the same way.
			iTween.MoveTo(gameObject, iTween.Hash("position", a - v * limit * (stupid ? stupidSpeed : 1),
			                                      "speed", speed));
		}
	}
}
