using UnityEngine;

public class AutomaticMode : MonoBehaviour
{
	GameObject[] mBases;
	GameObject mBall;
	float[] mRadius;

	void Start()
	{
		mBases = GetComponent<GameManager>().mBases;
		mRadius = GetComponent<GameManager>().mRadius;
		mBall = GetComponent<GameManager>().mBall;
	}

	// Send the shuttle on each time it is on the planet it is heading for
	void Update()
	{
		MoveTo moveTo = mBall.GetComponent<MoveTo>();
		int next = System.Array.IndexOf(mBases, moveTo.mNextBase);
		if (Vector2.Distance(mBall.transform.position, mBases[next].transform.position) < mRadius[next])
		{
			moveTo.goToNextBase(mBases[(next + 1) % mBases.Length]);
		}
	}
}
