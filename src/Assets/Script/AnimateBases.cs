using UnityEngine;
using System.Collections;
using zaltevik;

public class AnimateBases : MonoBehaviour
{
	private Vector3 mInitialScale;
	private Vector3 mScale;

	void Awake()
	{
		mInitialScale = transform.localScale;
		mScale = mInitialScale;
	}

	// Grow the planet to its size for this game while the path is drawn
	public IEnumerator ChangePlanetSize(int index, float ratio)
	{
		mScale = mInitialScale * ratio;
		Interpolator interpo = new LinearInterpolator(0.5f, transform.localScale, mScale);
		while (!interpo.isFinished())
		{
			transform.localScale = interpo.getValueAsVector3();
			yield return 0;
		}
	}

	// Swell the planet for a moment when the shuttle takes off from it
	public IEnumerator IncreaseSize(float amount)
	{
		Interpolator interpo = new LinearInterpolator(0.1f, mScale, mScale * (1 + amount));
		while (!interpo.isFinished())
		{
			transform.localScale = interpo.getValueAsVector3();
			yield return 0;
		}

		interpo = new LinearInterpolator(0.2f, mScale * (1 + amount), mScale);
		while (!interpo.isFinished())
		{
			transform.localScale = interpo.getValueAsVector3();
			yield return 0;
		}
	}
}
