/*
 * Moves one ball from a screen swipe. A press records the start point, and the swipe is timed
 * until it leaves a small zone measured in inches. Release then applies one impulse built from
 * that swipe, or, in autoShoot mode, one aimed at a random Lucarne object. While flying, each
 * physics step bends the path sideways from the bend of the swipe and sets GameManager's slow
 * motion when the velocity ray points at a scoring zone. A goal (OK) or a collision after the
 * swipe marks the ball destroyed, and one second later Update reports KO and removes it.
 */
using UnityEngine;

public class BallFlickV2 : MonoBehaviour
{
	public float		shortRange;

	public float		speed;

	public AudioClip[]	kicks;
	public Collider		touchZone;

	Vector2				startTouch;
	Vector2				currentTouch;
	Vector2				lastTouch;
	Vector2				exitTouch;

	public bool			autoShoot;

	private GameObject	lucarne1;
	private GameObject	lucarne2;

	private Vector3		v;

	bool				hasExited;

	bool				touching;

	bool				destroyed;

	public GameObject	model;
	float				timeStart;
	float				deltaTime;
	
	bool				flying;
	float				destroyTimer;
	
	void	Start()
	{
		model.transform.rotation = Quaternion.Euler(
			Random.Range(0, 180),
			Random.Range(0, 180),
			Random.Range(0, 180));


		lucarne1 = GameObject.Find("Lucarne1");
		lucarne2 = GameObject.Find("Lucarne2");
	}

	public AudioClip	metal_sound;
	
	public void	OnCollisionEnter(Collision other)
	{
		if (other.collider.tag == "Metal")
		{
			audio.clip = metal_sound;
			audio.Play();
		}

		// Only the first collision after the swipe left the zone schedules removal; destroyed
		// blocks any repeat.
		if (hasExited && !destroyed)
		{
			destroyed = true;
			hasExited = false;
			destroyTimer = Time.time + 1.0f;

			GameSoundManager.OnNormal();
		}
	}

	void	OnTouchDown()
	{
		timeStart = Time.time;
		startTouch = Input.mousePosition;
		touching = true;
	}

	float	getDpi()
	{
		// A dpi of 0 would make the inch tests divide by zero, so 260 is used instead.
		if (Screen.dpi == 0)
			return (260.0f);
		else
			return (Screen.dpi);
	}
	
	void	OnTouchUp()
	{
		lastTouch = Input.mousePosition;
		touching = false;

		if (autoShoot) //attention changement d'angle possible lors du raycast mouse input
		{

			// The integer Range excludes its top, so each target, like each of the two kick clips,
			// is picked half the time.
			int ran = Random.Range(0,2);
			if (ran == 0)
				v = lucarne1.transform.position - transform.position;
			else
				v = lucarne2.transform.position - transform.position;
			Vector3 t = new Vector3(v.x, v.y, v.z - 0.80f);
			t = t.normalized;
			audio.clip = kicks[Random.Range(0, 2)];
			audio.Play();
			rigidbody.AddForce(t * 100.0f, ForceMode.Impulse);
			flying = true;
		}
		else if (!flying)
		{
			Vector2		screenTouch = exitTouch - startTouch;

			Vector3		forward;

			forward = new Vector3(screenTouch.x, screenTouch.y * 1.5f, 0.0f);

			forward = forward.normalized;

			float distance = Vector3.Distance(transform.position, GameObject.FindGameObjectWithTag("Goal").transform.position);
			float dpimax = (getDpi() * .3f);

			// A slow swipe lowers the shot: a deltaTime of 0.1 s subtracts 0.4 from y, and 0.25 s
			// or more subtracts the full 1.
			forward.y -= Mathf.Clamp01(deltaTime * 4.0f);

			forward.y *= Mathf.Clamp(distance / dpimax, 1.0f, 1.4f);

			forward.z = speed;

			flying = true;
			audio.clip = kicks[Random.Range(0, 2)];
			audio.Play();

			rigidbody.AddForce(
				Camera.main.transform.TransformDirection(forward)
				* 17f
				* Mathf.Clamp(distance / dpimax, 1.0f, 1.3f)
				 , ForceMode.Impulse);
		}
	}
	
	void	OnTouching()
	{
		currentTouch = Input.mousePosition;

		// Pixels divided by dpi give inches: at 260 dpi a 130-pixel drag is 0.5, which exceeds a
		// shortRange of 0.3.
		if (!hasExited && Vector2.Distance(currentTouch, startTouch) / getDpi() > shortRange)
		{
			deltaTime = Time.time - timeStart;
			hasExited = true;
			exitTouch = currentTouch;
		}
	}

	void	isNiceShot()
	{
		Ray	ray;
		
		ray = new Ray(transform.position, rigidbody.velocity);

		GameManager.slowMo();

		Debug.DrawRay(transform.position, rigidbody.velocity);

		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, 100.0f, 1 << 8))
		{
			// Because && binds tighter than ||, SpecialZone counts anywhere along the 100-unit ray
			// on layer 8, but Target only within 14 units.
			if (hit.collider.tag == "SpecialZone" ||
			    hit.collider.tag == "Target" &&
			    Vector3.Distance(hit.point, transform.position) < 14f)
			{
				GameManager.slowMo();
				GameSoundManager.OnSlow();
				return ;
			}
		}
		GameSoundManager.OnNormal();
		GameManager.normalSpeed();
	}
	
	void	OnFly()
	{
		isNiceShot();

		if (autoShoot)
			return;

		float angle = Vector2.Angle(lastTouch - exitTouch, exitTouch - startTouch);
		
		Vector3 cross = Vector3.Cross(lastTouch - exitTouch, exitTouch - startTouch);
		
		Vector3 right = Vector3.zero;
		
		if (angle > 140f)
			return ;
		
		// The legs are start to exit and exit to release; their cross product has only a z part.
		// The clamped angle is at least 1, so the sign of cross.z alone picks the side.
		right.x = Mathf.Clamp(angle, 1f, 90f) * cross.z > 0f ? 1 : -1;
		right.y = 0f;
		right.z = 0f;
		
		if (Vector3.Distance(exitTouch, lastTouch) < Vector3.Distance(exitTouch, startTouch))
			return ;
		
		// A sharper bend pushes harder: at the 60-degree cap the factor is about 1054 per second,
		// and at 10 degrees about 50.
		rigidbody.AddRelativeForce((Mathf.Pow(Mathf.Clamp(angle, 1f, 60f), 1.7f)) * Time.deltaTime * right,
		                          ForceMode.Force);
	}

	public void OK(){
		destroyed = true;
		hasExited = false;
		destroyTimer = Time.time + 1.0f;
	}

	void	Update()
	{
		// destroyTimer stays 0 until OK or a collision sets it, so removal happens only one second
		// after either.
		if (destroyed && destroyTimer > 0.0f && destroyTimer < Time.time){
			
			Camera.main.GetComponent<GameManager>().KO();
			Destroy(gameObject);
		}

		// Once the ball is shot, taps no longer touch the swipe that curves it.
		if (!flying && Input.GetMouseButtonDown(0))
		{
			OnTouchDown();
		}

		if (hasExited && !flying && Input.GetMouseButtonUp(0))
		{
			OnTouchUp();
		}
		
		if (!destroyed)
		{
			if (transform.position.y < -2.0f)
			{
				Destroy(gameObject);
				Camera.main.GetComponent<GameManager>().KO();
			}
		}
	}

	void	FixedUpdate()
	{		
		if (destroyed)
		{
			GameManager.normalSpeed();
			return ;
		}

		if (touching && !flying)
		{
			OnTouching();
		} else if (flying)
		{
			OnFly();
		}

		if (!flying)
		{
			isNiceShot();
		}
	}
}
