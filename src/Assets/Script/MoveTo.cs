/*
 * Moves the ball to a base along a damped oscillation and switches its image animations for
 * running, braking and the final sequence. goToNextBase sets the target and the offset, Update
 * evaluates the motion each frame, and Break slows its clock and drops a cross marker.
 */
using UnityEngine;
using zaltevik;

public class MoveTo : MonoBehaviour
{
	// public variable
	public GameObject mNextBase;
	public GameObject mCrossPfb;
	public float mFrequency = 1;
	public float mTho = 1;
	public float mSpeed = 1;
	public float K = 1;
	public float B = 1;

	// internal variable
	protected bool isMoved;
	protected float mTime;
	private float mNewSpeed;
	private Vector3 mDistance;

	protected ImageSequencePlayer runAnimation;
	protected ImageSequencePlayer initAnimation;
	protected ImageSequencePlayer breakAnimation;
	protected ImageSequencePlayer finalAnimation;

	void Start ()
	{
		mNewSpeed = mSpeed;
		isMoved = false;
		// Each player is matched by its mName; a later one with the same name replaces an earlier
		// one.
		ImageSequencePlayer[] images =  GetComponents<ImageSequencePlayer> ();
		
		for (int i = 0; i < images.Length; i++)
		{
			if (images[i].mName == ImageSequencePlayer.NAME.RUN)
			{
				runAnimation = images[i];
			}
			else
			{
				if (images[i].mName == ImageSequencePlayer.NAME.INIT)
				{
					initAnimation = images[i];
				}
				else
				{
					if (images[i].mName == ImageSequencePlayer.NAME.BREAK)
					{
						breakAnimation = images[i];
					}
					else
					{
						if (images[i].mName == ImageSequencePlayer.NAME.FINAL)
						{
							finalAnimation = images[i];
						}
					}
				}
			}
		}
		Instantiate (mCrossPfb, new Vector3 (100, 100, 100), Quaternion.identity);
		
	}
	
	void Update ()
	{
		if (isMoved)
		{
			// Target plus cos(f t) e^(-t/tho) times the start offset: at t 0 the factor is 1, so
			// the ball starts where it was, then swings around the base with shrinking amplitude.
			transform.position = mNextBase.transform.position + Mathf.Cos(mFrequency * mTime) * Mathf.Exp(- mTime / mTho) * mDistance;
			
			// Move 0.5f more further to the ball to be in front of the bases
			transform.position += new Vector3(0, 0,-0.5f);
			
			// The clock runs at half of mNewSpeed, so braking slows the whole motion.
			mTime += Time.deltaTime * mNewSpeed * 0.5f;
		}
	}
	
	public void goToNextBase (GameObject Nbase)
	{
		mTime = 0;
		mNextBase = Nbase;
		// Offset from the base at launch; speed is reset to mSpeed for each new leg.
		mDistance = transform.position - mNextBase.transform.position;
		isMoved = true;
		mNewSpeed = mSpeed;

		if (breakAnimation)
		{
			breakAnimation.Stop ();
		}
		
		if (runAnimation)
		{
			runAnimation.Play ();
		}

		ZaltevikAudioManager.instance.DestroySoundFromName ("touch_fail");
		ZaltevikAudioManager.instance.PlaySound ("take_off", ZaltevikAudioManager.SOUND_TYPE.NORMAL, 0.15f);
	}

	public void Break()
	{
		ZaltevikAudioManager.instance.PlaySound ("touch_fail", ZaltevikAudioManager.SOUND_TYPE.INTERRUPTABLE);

		// Each break divides the speed by 1.8 while it is above 0.01: 1, then 0.556, then 0.309.
		if (mNewSpeed > 0.01f)
		{
			mNewSpeed = mNewSpeed / 1.8f;
		}

		if (runAnimation)
		{
			runAnimation.Stop ();
		}

		if (breakAnimation)
		{
			breakAnimation.Play ();
		}
	
		Instantiate (mCrossPfb, new Vector3 (transform.position.x, transform.position.y, -0.2f), Quaternion.identity);
	}

	public void PlayFinalAnimation()
	{
		// Stop the run animation
		if (runAnimation)
		{
			runAnimation.Stop ();
		}


		// finalAnimation is set in Start only when a FINAL player is attached.
		finalAnimation.Play ();
	}
	
}
