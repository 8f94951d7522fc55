/*
 * Plays a texture sequence on the renderer's material, one frame every animationDuration divided
 * by the image count, optionally looping. Play and Stop only set playMode; Update starts a new
 * pass whenever the mode is STARTED and the previous pass has ended.
 */
using UnityEngine;
using System.Collections;

public class ImageSequencePlayer : MonoBehaviour
{
	
	
	// ======================================
	// enums
	// ======================================
	public enum NAME
	{
		INIT = 0, RUN, BREAK, FINAL
	}
	protected enum PLAY_MODE
	{
		STOPPED = 0, STARTED, PLAYING
	}
	
	// ======================================
	// vars
	// ======================================
	public float animationDuration = 1;
	public bool playAtStart = false;
	public bool loop = false;
	public Texture[] images;
	public NAME mName;
	
	protected PLAY_MODE playMode = PLAY_MODE.STOPPED;
	protected bool isPlaying = false;
	protected float lapTime = 0;
	protected bool isLoopFinished = true;

	
	// =========================================
	// handlers
	// =========================================
	
	
	void Start()
	{
		if (playAtStart)
		{
			playMode = PLAY_MODE.STARTED;
		}
	}
	
	void Update()
	{
		switch (playMode)
		{
		case PLAY_MODE.STARTED:
			if (isLoopFinished)
			{
				StartCoroutine ("play_routine");
			}
			break;
		}
	}
	
	public void Play()
	{
		playMode = PLAY_MODE.STARTED;
	}
	
	public void Stop()
	{
		playMode = PLAY_MODE.STOPPED;
	}
	
	// ======================================
	// methods
	// ======================================
	IEnumerator play_routine()
	{
		if (images.Length > 0)
		{
			// For example, 1 second over 10 images gives 0.1 s per frame.
			lapTime = animationDuration / images.Length;
		}

		isLoopFinished = false;
		
		if (renderer && renderer.material)
		{
			for (int i = 0; i < images.Length; i++)
			{
				// Stopping ends the pass after the current frame's wait, leaving that texture set.
				if (playMode == PLAY_MODE.STOPPED)
				{
					i = images.Length;
					
				}
				else
				{
					renderer.material.mainTexture = images[i];
					yield return new WaitForSeconds(lapTime);
				}
			}
		}		
		
		// Without loop, one pass returns the mode to STOPPED; with loop, Update starts the next
		// pass once this one ends.
		if (!loop)
		{
			playMode = PLAY_MODE.STOPPED;
		}

		isLoopFinished = true;
	}
	
}
