/*
 * Sets up each level: places the camera, gives every base a random size factor and radius, picks
 * time or combo mode from the world, and derives the star thresholds and the tap area. detectTouch
 * accepts a tap only after CreatePath finishes, while the game is running and unpaused, and below
 * the top 15% of the screen. At BEFORE_END, gameUpdate rates the run from 1 to 3 stars each frame
 * and, on a win, turns on automatic mode.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class GameManager : ZaltevikGameManager
{
	public GameObject[] mEmptyGameObjects;
	public GameObject[] mBases;
	public GameObject mBall;
	
	public float[] mRadius;
	public float mTimes = 10;
	public int mNbreTimeLevel = 15;
	public int mNbreCombeLevel = 15;

	private Rect invisibleRect;
	private float mMiddleTime;
	private float mBestTimes;

	private float[] valAleatoire;
	private int nbTour;

	public float[] getValAleatoire() { return valAleatoire; }

	public int getNbTour() { return nbTour; }

	public override void gameAwake()
	{
		NB_LEVEL_PER_WORLD = 15;
		Camera.mainCamera.transform.position = new Vector3(0, 0, -9);
		if (mEmptyGameObjects.Length > 0)
		{
			Camera.mainCamera.transform.position = mEmptyGameObjects[0].transform.position;
		}

		mRadius = new float[GetComponent<GameManager>().mBases.Length];
		valAleatoire = new float[GetComponent<GameManager>().mBases.Length];
		for (int i = 0; i < mBases.Length; i++)
		{
			// Factor of 60 to 120 percent; scale x 4.5 and factor 100 give radius 1.2 * 4.5 * 1 /
			// 4.5 = 1.2.
			valAleatoire[i] = (Random.value * 60) + 60;
			mRadius[i] = 1.2f * (mBases[i].transform.localScale.x * valAleatoire[i] / 100) / 4.5f;
		}
		
		GetComponent<TimeMode>().enabled = ZaltevikGameManager.CURRENT_WORLD == 1;
		GetComponent<ComboMode>().enabled = ZaltevikGameManager.CURRENT_WORLD == 2;
		int nbPa = 5;
		if (GetComponent<TimeMode>().enabled)
		{
			nbTour = 5;
			nbPa = nbTour;
		} 
		else 
		{
			// Two laps per base in combo mode; nbPa stays 5.
			nbTour = mBases.Length * 2;
		}
	
		// The defaults mTimes 10 and nbPa 5 give mMiddleTime 4 and mBestTimes 3.6.
		mMiddleTime = mTimes / nbPa * 2;
		mBestTimes = mMiddleTime - (10 * mMiddleTime / 100);

		// GUI coordinates, with y counted from the top, excluding the top 15% band.
		invisibleRect = new Rect (0, Screen.height * 0.15f, Screen.width, Screen.height - Screen.height * 0.15f);

		ZaltevikGameManager.gameMode = GAME_MODE.RUNNING;
	}

	public override void gameStart ()
	{

	}

	void UnTriggerGameObject()
	{	
		for (int i = 0; i < mEmptyGameObjects.Length; i++)
		{

			mEmptyGameObjects[i].collider.isTrigger = false;
		}
	}

	void EnableAutomaticMode()
	{
		GetComponent<AutomaticMode> ().enabled = true;
		
		if (ZaltevikGameManager.CURRENT_LEVEL > 3)
		{
			UnTriggerGameObject ();
			
			if (Camera.mainCamera.GetComponent<SmoothFollow> ().enabled)
			{
				Camera.mainCamera.GetComponent<SmoothFollow> ().enabled = false;
			}
			if (!Camera.mainCamera.GetComponent<SmoothFollow> ().enabled)
			{
				Camera.mainCamera.GetComponent<SmoothFollow> ().enabled = true;
			}
			
			Camera.mainCamera.GetComponent<SmoothFollow> ().mTarget = mBall;
		}
	}

	public override void gameUpdate ()
	{		
		
		if (ZaltevikGameManager.gameMode == GAME_MODE.BEFORE_END)
		{
			CreatePath.sFinishCreatePath = false;
			if (ZaltevikGameManager.gameState == GAME_STATE.WON)
			{
				EnableAutomaticMode ();
			}
			float currentTime = GetComponent<TimeMode>().enabled ? 
				GetComponent<TimeMode> ().mTimeLeft : GetComponent<ComboMode> ().mTimeLeft;
			if (GetComponent<TimeMode> ().enabled)
			{
				GetComponent<TimeMode> ().TurnOnEveryLaps ();
				// With mTimes 10 and mTimeLeft 6 the ratio is 60, giving 3 stars; 85 or more gives
				// 1, and values between 70 and 85 give 2.
				float ratio = currentTime / GetComponent<TimeMode> ().mTimes  * 100;
				if (ratio >= 85)
				{
					ZaltevikGameManager.NB_STAR_TAKEN = 1;
				}
				else
				{
					ZaltevikGameManager.NB_STAR_TAKEN = ratio <= 70 ? 3 : 2;
				}
			} 
			else
			{
				// With the defaults, 3.6 or less gives 3 stars, up to 4 gives 2, and above 4 gives
				// 1.
				if (currentTime <= mBestTimes)
				{
					ZaltevikGameManager.NB_STAR_TAKEN = 3;
				}
				else
				{
					ZaltevikGameManager.NB_STAR_TAKEN = (currentTime > mMiddleTime) ? 1 : 2;
				}
			}
		}

	}

	IEnumerator FinalAnimation()
	{
		UnTriggerGameObject();

		if (!Camera.mainCamera.GetComponent<SmoothFollow>().enabled)
		{
			Camera.mainCamera.GetComponent<SmoothFollow>().enabled = true;
		}

		Camera.mainCamera.GetComponent<SmoothFollow>().mTarget = mBall;
		
		mBall.transform.localScale = new Vector3(6.0f, 6.0f, 0.1f);
		mBall.GetComponent<MoveTo>().PlayFinalAnimation();
		
		yield return new WaitForSeconds(5.0f);
	}

	public bool detectTouch()
	{
		if (ZaltevikPauseManager.isPaused)
		{
			return false;
		}
		
		if (!CreatePath.sFinishCreatePath)
		{
			return false;
		}
		
		if (ZaltevikGameManager.gameMode != GAME_MODE.RUNNING)
		{
			return false;
		}

		// Only the first touch that began this frame is checked.
		for (int i = 0; i < Input.touchCount; ++i) 
		{
			
			if (Input.touches[i].phase == TouchPhase.Began) 
			{
				return isTouchInRect (Input.GetTouch (i).position);
			}
			
		}
		return false;
	}

	bool isTouchInRect (Vector2 position)
	{
		// Touch y counts from the bottom; on a 1000-pixel screen, y 900 becomes 100, which lies in
		// the excluded band.
		position = new Vector2 (position.x, Screen.height - position.y);
		return invisibleRect.Contains (position);
	}


}
