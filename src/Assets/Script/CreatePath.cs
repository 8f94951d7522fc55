/*
 * Draws the level's route at startup, one segment between consecutive bases every 0.2 seconds,
 * then hands control to play. Start shows the banner, waits 0.8 s and, above level 2, zooms out
 * and centres the camera. Update spawns a segment whenever the counter i moves on, which
 * GoToNextBaseAfter advances, and it resizes each planet once. After the closing segment back to
 * base 0, it restores the camera, slides the GUI panels in and sets sFinishCreatePath, which
 * GameManager.detectTouch waits for.
 */
using UnityEngine;
using System.Collections;
using zaltevik;

public class CreatePath : MonoBehaviour
{
	public GameObject mPathPfb;
	public GameObject mCam;
	public GameObject mEmptyGameObjects;
	
	private int i;
	/// <summary>
	/// Starts at 1 so it differs from i on the first frame; -1 marks the closing segment as made.
	/// </summary>
	private int currentBase = 1;
	private bool hasStarted;
	private bool isDone;
	private float initialOrthographicSize;

	private ArrayList listPlanets = new ArrayList();

	public static bool sFinishCreatePath = false;

	IEnumerator Start()
	{
		initialOrthographicSize = Camera.main.orthographicSize;

		isDone = false;
		sFinishCreatePath = false;
		
		ZaltevikWrapper.getInstance().showBanner();

		yield return new WaitForSeconds(0.8f);
		hasStarted = true;

		// Zoom target and duration by level: below 5 gives 8 over 0.8 s, up to 7 gives 10 over 1
		// s, up to 10 gives 13 over 1.5 s, and up to 15 gives 15 over 2 s; level 16 and above
		// keeps 8 with duration 0.
		float mOldValue = 8.0f;
		float speed = 0;
		if (ZaltevikGameManager.CURRENT_LEVEL < 5)
		{
			mOldValue = 8.0f;
			speed = 0.8f;
		}
		else if (ZaltevikGameManager.CURRENT_LEVEL < 8)
		{
			mOldValue = 10.0f;
			speed = 1.0f;
		}
		else if (ZaltevikGameManager.CURRENT_LEVEL < 11)
		{
			mOldValue = 13.0f;
			speed = 1.5f;
		}
		else if (ZaltevikGameManager.CURRENT_LEVEL < 16)
		{
			mOldValue = 15.0f;
			speed = 2.0f;
		}

		if (ZaltevikGameManager.CURRENT_LEVEL > 2)
		{
			StartCoroutine(ZoomOutCam(speed, mOldValue));
			StartCoroutine(MoveCamToCenter(speed));
			if (GetComponent<GameManager>().mEmptyGameObjects.Length > 0)
			{
				mEmptyGameObjects = GetComponent<GameManager>().mEmptyGameObjects[0];
			}
		}
	}

	/// <summary>
	/// Grows the path from zero to its own x and y scale, with z stretched to the segment length,
	/// using an interpolator of duration 1.
	/// </summary>
	IEnumerator IncreasePathSize(GameObject path, float magnitude)
	{
		Vector3 end = path.transform.localScale;
		end.z = magnitude;
		Interpolator interpo = new LinearInterpolator(1, Vector3.zero, end);
		while (!interpo.isFinished())
		{
			
			// Set the new z value in path

			path.transform.localScale = interpo.getValueAsVector3();
			yield return 0;
			
		}
		
	}

	private void Update()
	{
		if (!isDone && hasStarted && !sFinishCreatePath)
		{
			if (currentBase != i && i < GetComponent<GameManager>().mBases.Length && currentBase != -1)
			{
				currentBase = i;
				Vector3 v1 = GetComponent<GameManager>().mBases[currentBase].transform.position;
				if (i == GetComponent<GameManager>().mBases.Length - 1)
				{
					// On the last base the next index wraps to 0 (-1 + 1), closing the loop back
					// to the first base.
					currentBase = -1;
				}
				Vector3 v2 = GetComponent<GameManager>().mBases[currentBase + 1].transform.position;
				Vector3 fromTo = v2 - v1;
				
				GameObject path = (GameObject)Instantiate(mPathPfb);
				// Pointing forward along the segment puts its z scale on it; bases at (0,0) and
				// (4,3) give length 5, centred at (2, 1.5) with z 0.4.
				path.transform.forward = 0.5f * fromTo;
				
				StartCoroutine(IncreasePathSize(path, fromTo.magnitude));
				
				path.transform.position = new Vector3((v1 + 0.5f * fromTo).x,
				                                      (v1 + 0.5f * fromTo).y,
				                                      0.4f);
				StartCoroutine(GoToNextBaseAfter(0.2f));
				
				
				
				// Each planet is resized once, by the same random factor GameManager used for its
				// radius, divided by 100.
				if (!listPlanets.Contains(GetComponent<GameManager>().mBases[i]))
				{
					listPlanets.Add(GetComponent<GameManager>().mBases[i]);
					StartCoroutine(GetComponent<GameManager>().mBases[i].GetComponent<AnimateBases>().ChangePlanetSize(i, GetComponent<GameManager>().getValAleatoire()[i] / 100));
				}
				
			}
			else if (currentBase == -1 && !sFinishCreatePath)
			{
				
				// Undoes the zoom-out from Start over 1 s, then moves to the first empty object
				// when one exists.
				if (ZaltevikGameManager.CURRENT_LEVEL > 2)
				{
					StartCoroutine(ZoomInCam(1));
					if (GetComponent<GameManager>().mEmptyGameObjects.Length > 0)
					{
						StartCoroutine(MoveToShuttle(1.0f));
					}
				}
				
				sFinishCreatePath = true;
				listPlanets.Clear();
				StartCoroutine(GetComponent<GameGUIManager>().mBottomPanel.MoveBackInside(1));
				StartCoroutine(GetComponent<GameGUIManager>().mTopPanel.MoveBackInside(1));
				if (GetComponent<TimeMode>().enabled)
				{
					StartCoroutine(GetComponent<TimeMode>().getLapsPanel().MoveBackInside(1));
				}
				
				if (ZaltevikGameManager.CURRENT_LEVEL <= 2)
				{
					StartCoroutine(GetComponent<GameGUIManager>().DisplayHint());
				}
				
				
				isDone = true;
			}
		}
	}

	/// <summary>
	/// Callback for MoveToShuttle: turns SmoothFollow on, then off again if it has nothing to
	/// follow.
	/// </summary>
	void onCameraMovementOver()
	{
		Camera.mainCamera.GetComponent<SmoothFollow>().enabled = true;
		if (Camera.mainCamera.GetComponent<SmoothFollow>().mTarget == null)
		{
			Camera.mainCamera.GetComponent<SmoothFollow>().enabled = false;
		}

	}

	public IEnumerator MoveCamToCenter(float duration)
	{
		Interpolator interpo = new LinearInterpolator(duration,
		                                              Camera.mainCamera.transform.position,
		                                              Vector3.zero);
		while (!interpo.isFinished())
		{
			
			Camera.mainCamera.transform.position = interpo.getValueAsVector3();
			yield return 0;
			
		}
	}

	public IEnumerator ZoomOutCam(float duration, float oldValue)
	{
		Interpolator interpo = new LinearInterpolator(duration, initialOrthographicSize, oldValue);
		while (!interpo.isFinished())
		{
			Camera.mainCamera.orthographicSize = interpo.getValueAsFloat();
			yield return 0;

		}
	}

	public IEnumerator ZoomInCam(float duration)
	{
		Interpolator interpo = new LinearInterpolator(duration, Camera.mainCamera.orthographicSize, initialOrthographicSize);
		while (!interpo.isFinished())
		{
			Camera.mainCamera.orthographicSize = interpo.getValueAsFloat();
			yield return 0;
			
		}
	}

	public IEnumerator MoveToShuttle(float duration)
	{

		Interpolator interpo = new LinearInterpolator(duration,
		                                              Camera.mainCamera.transform.position,
		                                              mEmptyGameObjects.transform.position, onCameraMovementOver);
		while (!interpo.isFinished())
		{
			
			Camera.mainCamera.transform.position = interpo.getValueAsVector3();
			yield return 0;
			
		}
	}

	/// <summary>
	/// Incrementing i after the delay is what lets Update make the next segment.
	/// </summary>
	IEnumerator GoToNextBaseAfter(float time)
	{
		yield return new WaitForSeconds(time);
		++i;
	}


	IEnumerator WaitToHideAd(float duration)
	{
		yield return new WaitForSeconds(duration);
		ZaltevikWrapper.getInstance().hideBanner();
	}

}
