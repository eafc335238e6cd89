/*
 * Runs one round. Update first flies the camera along cameraPath; then myStart places the first
 * spawn and spawns a ball through KO. A goal arrives through OK and a miss through KO, and both
 * end in KO, which removes the ball, spawns the next one outside arcade mode and spends one from
 * balls. Balls request slow motion through the static timeScale, which updateTimeScale eases
 * Time.timeScale toward. At the end, Update runs the closing bookkeeping once and fades in popUp.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public int				balls = 10;
	public LabelManager		ballsLabel;
	public LabelManager		scoreLabel;
	public LabelManager		plusLabel;
	public GameObject		meBall;
	public GameObject		meBall1;
	public GameObject		meBall2;
	
	public GameObject		path;
	public Transform		goal;
	public GameObject		keeper;
	
	public UIPanel			popUp;
	public UIPanel			quitConfirmation;
	public GameObject		newRecord;
	
	public Transform		cameraPath;
	
	WWW						www;
	
	int						score = 0;
	
	bool					end;

	bool					started = false;
	
	float					distance_goal_keeper;
	
	int						pos = -1;
	
	public Vector3			currentSpawn;
	
	Vector3					cameraOffset = new Vector3(0, 6.0f, 0);
	float					cameraDistance = 7.0f;
	
	Transform[]				spawnPoints;

	float					pauseScale = 1.0f;
	static	public	float	timeScale = 1.0f;

	bool					pause = false;

	float					progress;

	bool					locked;

	public void	OK(int n)
	{
		if (meBall != null)
			Destroy(meBall, 2.0f);
		// OK adds n and the KO below removes one, so a plain goal (n of 1) keeps the count, while
		// n of 3 gains two.
		balls += n;

		majScore();

		scoreLabel.ValueUpdate(score);

		Stats.incStat(Stats.BUTS, 1);

		if (score > Stats.getStatValue(Stats.RECORD))
		{
			newRecord.SetActive(true);
			Stats.setStat(Stats.RECORD, score);
		}

		nextPoint();
		
		KO();
	}
	
	public	static	void	normalSpeed()
	{
		timeScale = 1.0f;
	}

	void majScore()
	{
		score++;
	}
	
	public	static	void	slowMo()
	{
		timeScale = 0.1f;
	}
	
	void	updateTimeScale()
	{
		if (Time.timeScale == timeScale)
			return ;
		
		// Leaving normal speed pushes the camera forward and up; heading back to 1 restores its
		// usual place.
		if (Time.timeScale == 1)
			replaceCamera(Vector3.forward * 15 + Vector3.up * 5);
		if (timeScale == 1)
			replaceCamera(Vector3.zero);
		
		// Steps at 10 per scaled second, capped at the remaining gap: going from 1 toward 0.1 with
		// a deltaTime of 0.016, the step is 0.16.
		float	change = Time.deltaTime * 10f;
		if (change > Mathf.Abs(timeScale - Time.timeScale))
			change = Mathf.Abs(timeScale - Time.timeScale);
		change *= Mathf.Sign(timeScale - Time.timeScale);

		Time.timeScale += change;
		// Scaling the physics step with timeScale keeps the number of physics steps per real
		// second constant.
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}

	void	replaceCamera(Vector3 diff)
	{
		Vector3		trueCurrentSpawn;

		// The camera sits cameraDistance units behind the spawn, on the side away from the goal,
		// offset by diff.
		trueCurrentSpawn = diff + currentSpawn + (currentSpawn - goal.position).normalized * cameraDistance;
		iTween.MoveTo(gameObject, trueCurrentSpawn + cameraOffset, 2);
		iTween.RotateTo(gameObject, Quaternion.LookRotation(goal.position - (trueCurrentSpawn + cameraOffset)).eulerAngles + new Vector3(5, 0, 0), 2);
	}
	
	public	void	KO()
	{
		normalSpeed();
		
		if (meBall != null)
		{
			Destroy(meBall.GetComponent<BallFlickV2>());
			Destroy(meBall);

			if (!VeryFirstMenuManager.arcadeMode)
				GetComponent<EffectManager>().disableBallArea();
		}

		if (VeryFirstMenuManager.arcadeMode)
		{
			GetComponent<TargetAndBonusManager>().checkTarget();
			if (!GetComponent<EffectManager>().keeperIsDead)
				keeper.GetComponentInChildren<KeeperController>().getTouchedByBall = false;
		} else if (balls > 0)
		{
			meBall = Instantiate(GetComponent<TargetAndBonusManager>().ball, currentSpawn + Vector3.up, Quaternion.Euler(Vector3.zero)) as GameObject;
			GetComponent<EffectManager>().displayBallArea();
		}

		// Counts down even in arcade mode, where no ball is spawned here; a count below zero ends
		// the game.
		balls--;
		
		if (balls < 0)
		{
			end = true;
		}
		else
		{
			Stats.incStat(Stats.TOTAL, 1);
			
			if (!VeryFirstMenuManager.arcadeMode)
				plusLabel.ValueUpdate(balls);
			
			ballsLabel.ValueUpdate(balls);
			
			replaceCamera(Vector3.zero);
		}
	}
	
	void	OnDrawGizmos()
	{
		iTween.DrawPath(cameraPath.GetComponentsInChildren<Transform>());
	}

	void	Start()
	{
		if (!VeryFirstMenuManager.arcadeMode)
			MyAnalytics.sendScene("Game");
		else
			MyAnalytics.sendScene("ArcadeGame");

		scoreLabel.ValueUpdate(0);
		// The first KO from myStart turns the default 10 into 9, matching this label.
		ballsLabel.ValueUpdate(9);

		distance_goal_keeper = Vector3.Distance(goal.position, keeper.transform.position);
		
		spawnPoints = path.GetComponentsInChildren<Transform>();

		started = false;

	
	}

	void	myStart()
	{
		started = true;

		if (!VeryFirstMenuManager.arcadeMode)
			UISpawner.display("ready", 1.0f);

		popUp.alpha = 0;
		nextPoint ();
		KO ();
	}

	void	Toast()
	{
	}
	
	void	POST()
	{
		// When Team.ID1 is -1 there is no match to report; otherwise the call posts the match id,
		// team 1 or 2 by ORDER, and the score.
		if (Team.ID1 == -1) return ;

		string	data = "cid=" + Team.MATCHID + "&tea=" + ((Team.ORDER) ? 1 : 2) + "&goa=" + score;
		URL.ASYNCPOST(URL.HOST + "index.php/kickchallenge/updategoals", data);
	}
	
	void	nextPoint()
	{
		pos++;
		// Index 0 is skipped because GetComponentsInChildren lists path's own Transform first:
		// with four children, pos 0 to 3 map to 1 to 4, and pos 4 wraps to 1.
		currentSpawn = spawnPoints[(pos % (spawnPoints.Length - 1)) + 1].position;
		Vector3 trueCurrentSpawn = currentSpawn;
		
		trueCurrentSpawn += (trueCurrentSpawn - goal.position).normalized * cameraDistance;
		
		Vector3 keeperLookAt = trueCurrentSpawn;
		
		keeperLookAt.y = keeper.transform.position.y;
		
		// The keeper stands on the goal-to-camera line at its starting distance from the goal,
		// keeping its own height.
		Vector3 keeperPosition = goal.position + ((trueCurrentSpawn - goal.position).normalized * distance_goal_keeper);
		keeperPosition.y = keeper.transform.position.y;

		if (!GetComponent<EffectManager>().keeperIsFrozen)
		{
			keeper.transform.LookAt(keeperLookAt);
			iTween.MoveTo(gameObject, trueCurrentSpawn + cameraOffset	, 2f);
			
			iTween.MoveTo(keeper, keeperPosition , 1f);
			
			iTween.RotateTo(gameObject, Quaternion.LookRotation(goal.position - (trueCurrentSpawn + cameraOffset)).eulerAngles + new Vector3(5, 0, 0), 2);
		}
	}
	
	public void	onHelpPressed() 
	{
		if (pause || end)
			return;

		// onResume restores pauseScale, so leaving a pause returns to full speed.
		pause = true;
		pauseScale = 1.0f;
		Time.timeScale = 0.0f;

	}
	
	public void	onBackPressed()
	{
		if (pause || end)
			return;

		pause = true;

		pauseScale = 1.0f;

		Time.timeScale = 0.0f;

		quitConfirmation.alpha = 1.0f;

	}

	public void	onResume()
	{
		quitConfirmation.alpha = 0.0f;

		pause = false;
		
		Time.timeScale = pauseScale;
	}

	void	Update()
	{

		progress += Time.deltaTime * 0.3f;

		// progress grows by 0.3 per second, so the intro flight lasts about 3.3 seconds and
		// nothing below runs meanwhile.
		if (progress <= 1.0f)
		{
			iTween.PutOnPath(gameObject, cameraPath.GetComponentsInChildren<Transform>(), progress);
			return ;
		} else if (!started) {
			myStart ();
		}




		if (Input.GetKeyDown(KeyCode.Escape))
		{
			onBackPressed();
		}

		if (end && popUp.alpha < 1)
		{
			// The zero check runs the end bookkeeping on one frame only; setting 0.001 moves past
			// it before the fade-in at 2 per second.
			if (popUp.alpha == 0)
			{
				MyAnalytics.sendEvent("Game", "End");

				Stats.incStat(Stats.GAMES, 1);

				Debug.Log((int)Stats.getStatValue(Stats.BUTS));
				Debug.Log((int)Stats.getStatValue(Stats.GAMES));

				if (Team.ID1 >= 0)
				{
					Stats.newGame(Team.ORDER ? Team.ID1 : Team.ID2, score);
				}

				newRecord.SetActive(false);

				// The rating prompt appears only when the third finished game scores at least 4.
				if ((int)Stats.getStatValue(Stats.GAMES) == 3 && score >= 4)
				{
					AndroidRateUsPopUp rateUsPopUp = AndroidRateUsPopUp.Create("Like this App ?", "Would you take a moment to rate this App ? Thanks for the support !","https://play.google.com/store/apps/details?id=com.obvimex.kick.challenge&hl=fr_FR");
					rateUsPopUp.addEventListener("complete", OnRatePopUpClose);
				}

				GooglePlayGamesManager.postScore(score);


				if (score >= Stats.getStatValue(Stats.RECORD))
				{
					newRecord.SetActive(true);
					Stats.setStat(Stats.RECORD, score);
				}

				POST();

				Camera.main.GetComponent<AdMobManagerSoccer>().displayInterstitial();

				popUp.alpha = 0.001f;
			}

			popUp.alpha += Time.deltaTime * 2;

			return ;
		}


		// Skipped while paused, so the easing does not pull Time.timeScale back up from 0.
		if (!pause)
			updateTimeScale();
		
		
		if (Input.GetKeyDown(KeyCode.Space))
		{
			OK(1);
		}


		if (transform.position.y < -2.0f )
		{
			Destroy(gameObject);
			Camera.main.GetComponent<GameManager>().KO();
		}
	}

	void	OnRatePopUpClose(CEvent e)
	{
		(e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", OnRatePopUpClose);
	}
}
