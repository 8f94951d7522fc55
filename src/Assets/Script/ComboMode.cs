using UnityEngine;
using System.Collections;
using zaltevik;

/// <summary>
/// Counts consecutive accurate taps. A hit moves the ball on to the next base, and a miss resets
/// the count to zero.
/// </summary>
public class ComboMode : MonoBehaviour
{
	public float mTimeLeft = 0f;
	public int mCurrentBase;
	public int mCombo;
	GameObject[] mBases;
	GameObject mBall;
	float[] mRadius;
	bool mFirstClick = false;

	void Start()
	{
		mBases = GetComponent<GameManager>().mBases;
		mRadius = GetComponent<GameManager>().mRadius;
		mBall = GetComponent<GameManager>().mBall;
	}

	// Update is called once per frame
	void Update()
	{
		if (ZaltevikGameManager.gameMode != ZaltevikGameManager.GAME_MODE.RUNNING)
		{
			return;
		}

		if (mFirstClick)
		{
			mTimeLeft += Time.deltaTime;
		}

		if (GetComponent<GameManager>().detectTouch())
		{
			mFirstClick = true;
			float distance = Vector2.Distance(mBall.transform.position, mBases[mCurrentBase].transform.position);
			// A hit needs the ball strictly inside the current base's radius, so exactly on the
			// edge is a miss.
			if (distance < mRadius[mCurrentBase])
			{
				// One more good tap in the combo
				GetComponent<GameGUIManager>().launchDisplayStar(mCombo);
				// launchDisplayStar got the count before this increment, so the first hit passes
				// 0.
				mCombo++;
				StartCoroutine(mBases[mCurrentBase].GetComponent<AnimateBases>().IncreaseSize(0.2f));
				// Wraps after the last base. For example, with 4 bases index 3 goes back to 0.
				mCurrentBase = (mCurrentBase + 1) % mBases.Length;
				mBall.GetComponent<MoveTo>().goToNextBase(mBases[mCurrentBase]);

				if (mCombo == GetComponent<GameManager>().getNbTour())
				{
					ZaltevikGameManager.instance.finishGameAndWin();
				}
			}
			else
			{
				// A miss breaks the combo
				StartCoroutine(GetComponent<GameGUIManager>().HideAllStars());
				mCombo = 0;
				mBall.GetComponent<MoveTo>().Break();
			}
		}
	}
}
