/*
 * Drives one level's lifecycle through a static state machine: INIT on Awake, then RUNNING,
 * BEFORE_END and FINISHED, with gameState recording the outcome. Subclasses plug in through
 * gameAwake, gameStart, gameUpdate and the pause hooks. The BEFORE_END frame saves progress once
 * and shows the end popup. The navigation methods load scenes and set the menu jump flags that
 * ZaltevikMenuCenter reads.
 */
using UnityEngine;
using zaltevik;

public class ZaltevikGameManager : MonoBehaviour
{	
	public static int CURRENT_LEVEL = 0;
	public static int CURRENT_WORLD = 0;
	
	public static int NB_WORLD = 4;
	public static int NB_LEVEL_PER_WORLD = 20;
	/// <summary>
	/// Computed once at type initialisation from the field above: (20*3)/4 = 15, and 15*3 = 45
	/// stars. Changing NB_LEVEL_PER_WORLD later does not update it.
	/// </summary>
	public static int NB_STAR_TO_UNLOCK_WORLD = ( ( ( NB_LEVEL_PER_WORLD * 3 ) / 4 ) * 3 );
	public static int NB_STAR_TAKEN = 0;

	
	public enum GAME_MODE
	{
		INIT,
		RUNNING,
		BEFORE_END,
		FINISHED
	}
	public static GAME_MODE gameMode = GAME_MODE.INIT;
	
	public enum GAME_STATE
	{
		NONE,
		LOST,
		WON, 
		WON_WORLD
	}
	public static GAME_STATE gameState = GAME_STATE.NONE;
	

	// S I N G L E T O N


	private static ZaltevikGameManager g_Instance = null;
	/// <summary>
	/// Finds the scene object lazily on first access and caches it. If none exists, it logs and
	/// returns null, so callers get null.
	/// </summary>
	public static ZaltevikGameManager instance
	{
		get
		{			
			if (g_Instance == null)
			{
				g_Instance = FindObjectOfType(typeof(ZaltevikGameManager)) as ZaltevikGameManager;
     
				if (g_Instance == null)
					ZaltevikUtil.showLog("Could not locate an ZaltevikGameManager object. You have to have exactly one GameManager in the scene.");
			}

			return g_Instance;
		}
	}

	
	// M E T H O D S

	float mElapsedTime = 0.0f;
	/// <summary>
	/// Delay handed to StartShowPopup when the level ends.
	/// </summary>
	float timeToWaitBeforePopup = 0.0f;

	public virtual void gameAwake()
	{
		
	}
	
	public virtual void gameStart()
	{
		
	}
	
	public virtual void gameUpdate()
	{
		
	}
	
	public void setTimeToWaitBeforePopup( float _timeToWait )
	{
		timeToWaitBeforePopup = _timeToWait;
	}
	
	void Awake()
	{
		gameMode = GAME_MODE.INIT;
		
		gameAwake();	
	}
	
	/// <summary>
	/// Runs as a coroutine. It resets the per-level state, shows ads only when the screen is at
	/// least 1024 pixels wide, logs analytics, and waits 0.2 s of real time before starting the
	/// ambiance loop and gameStart.
	/// </summary>
	System.Collections.IEnumerator Start()
	{
		gameState = GAME_STATE.NONE;
		NB_STAR_TAKEN = 0;
		mElapsedTime = 0.0f;
		
		if ( Screen.width < 1024 )
		{		
			ZaltevikAdManager.instance.HideAd();
		} else 	{
			ZaltevikAdManager.instance.ShowAd();
		}
	
		// basic initialization
		ZaltevikPauseManager.instance.resetPauseManager();
		
		// Analytics
		ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle", "L" +  zaltevik.ZaltevikWrapper.getInstance().getDeviceUDID() + "Start", "L" + CURRENT_LEVEL + "StartW" + CURRENT_WORLD, 0);
		
		yield return ZaltevikUtil.WaitForSecRealtime(0.2f);
		
		ZaltevikAudioManager.instance.PlaySound("ambiance_loop", ZaltevikAudioManager.SOUND_TYPE.LOOP);
		
		gameStart();
	}

	public void finishGameAndWin()
	{
		// Acts only while RUNNING, so a second finish call, or a win after a loss, changes
		// nothing.
		if ( gameMode == GAME_MODE.RUNNING )
		{
			gameState = GAME_STATE.WON;
			gameMode = GAME_MODE.BEFORE_END;
		}
	}
	
	public void finishGameAndLose()
	{
		if ( gameMode == GAME_MODE.RUNNING )
		{
			gameState = GAME_STATE.LOST;
			gameMode = GAME_MODE.BEFORE_END;
		}
	}
	
	void Update() 
	{
		if ( Input.GetKeyUp( KeyCode.Escape ))
		{
			// Escape opens the exit popup when the game is paused or finished. Otherwise it pauses
			// through the GUI manager, which must sit on the same GameObject.
			if ( ZaltevikPauseManager.isPaused == true || gameMode == GAME_MODE.FINISHED )
			{
				zaltevik.ZaltevikWrapper.getInstance().launchExitPopUp();
			} else {
				GetComponent<ZaltevikGameGUIManager>().onPauseButtonPressed( null );
			}
		}
		
		switch ( gameMode )
		{
		case GAME_MODE.RUNNING:
			{
				gameUpdate();
				
 				mElapsedTime += Time.deltaTime;
			}
			break;
		// Lasts exactly one frame. It shows the popup, disables the pause manager, saves progress
		// on a win, builds the share messages and switches to FINISHED, so none of this repeats.
		case GAME_MODE.BEFORE_END:
			{
				gameUpdate();
				
				GetComponent<ZaltevikGameGUIManager>().StartShowPopup( timeToWaitBeforePopup );
				ZaltevikPauseManager.instance.enabled = false;
				// VICTORY SAVE  
				if ( gameState == GAME_STATE.WON )
				{
					ZaltevikAccountDataManager.instance.updateNbStarForLevel( CURRENT_WORLD, CURRENT_LEVEL, NB_STAR_TAKEN );
					ZaltevikAccountDataManager.instance.updateMaxLevel( CURRENT_WORLD, CURRENT_LEVEL );
					ZaltevikAccountDataManager.instance.updateMaxWorldAfterWorldWon( CURRENT_WORLD, CURRENT_LEVEL );
					ZaltevikAccountDataManager.instance.updateMaxWorldFromGameNbStar();
					
					ZaltevikAnalyticsManager.instance.sendWorldAllStarUnique( CURRENT_WORLD );
				}
				
				ZaltevikConstants.MESSAGE_LOST = "Damn! I've lost at World " + CURRENT_WORLD + " Level " + CURRENT_LEVEL;
				ZaltevikConstants.MESSAGE_WIN = "Yes! I've won at World " + CURRENT_WORLD + " Level " + CURRENT_LEVEL;			
				
				gameMode = GAME_MODE.FINISHED;
			}
			break;
		case GAME_MODE.FINISHED:
			{
				gameUpdate();
				
				// Reset on every FINISHED frame, so the elapsed time is discarded after the level
				// ends.
				mElapsedTime = 0;
			}
			break;
		}	
	}
	
	/// <summary>
	/// Makes every scene object with a rigidbody kinematic, which stops physics from moving them.
	/// </summary>
	public void setAllObjectsToKinematic()
	{
		object[] pAllObject = FindSceneObjectsOfType(typeof(GameObject));
		foreach (object pObject in pAllObject) 
		{
			GameObject pGO = (GameObject)pObject;
			
			if ( pGO.rigidbody )
			{
				pGO.rigidbody.isKinematic = true;
			}
		}
	}
	
		// G U I    M E T H O D S
	
	public void skipCurrentLevel()
	{
		ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle", "LEndSkip", "L" + CURRENT_LEVEL + "EndSkipW" + CURRENT_WORLD, 0);
		
		// A skipped level is recorded with zero stars but still unlocks progress like a win.
		ZaltevikAccountDataManager.instance.updateNbStarForLevel( CURRENT_WORLD, CURRENT_LEVEL, 0 );
		ZaltevikAccountDataManager.instance.updateMaxLevel( CURRENT_WORLD, CURRENT_LEVEL );
		ZaltevikAccountDataManager.instance.updateMaxWorldAfterWorldWon( CURRENT_WORLD, CURRENT_LEVEL );
		
		goToNextLevel();
	}
	
	public void goToHomeScreen()
	{
		ZaltevikAudioManager.instance.DestroyAllSounds();	
		// Makes ZaltevikMenuCenter hop through the world screen to the level screen once MainMenu
		// loads.
		ZaltevikMenuLevel.jumpToLevel = true;
		ZaltevikUIManager.instance.startLoadLevel( "MainMenu" );
	}

	public void replayLevel()
	{
		ZaltevikAnalyticsManager.instance.TrackEvent("CrazyShuttle", "LEndReplay", "L" + CURRENT_LEVEL + "EndReplayW" + CURRENT_WORLD, 0);
		
		// Reloads the current scene. For world 2, level 5 the name is "WORLD2LEVEL5".
		ZaltevikUIManager.instance.startLoadLevel( "WORLD" + CURRENT_WORLD + "LEVEL" + CURRENT_LEVEL );
	}

	public void goToNextLevel()
	{
		// After a world is won, returns to MainMenu's world screen. Otherwise it increments
		// CURRENT_LEVEL, so world 1 level 3 loads "World1Level4".
		if ( gameState == GAME_STATE.WON_WORLD )
		{
			ZaltevikMenuWorld.jumpToWorld = true;
			ZaltevikUIManager.instance.startLoadLevel( "MainMenu" );
		} else 	{
			CURRENT_LEVEL++;
			ZaltevikUIManager.instance.startLoadLevel( "World" + CURRENT_WORLD + "Level" + CURRENT_LEVEL );
		}
	}
	
	public virtual void onGamePaused()
	{
		
	}
	
	public virtual void onGameUnPaused()
	{
		
	}
}
