using UnityEngine;

/// <summary>
/// This class handles the pause of the game. This is a singleton class.
/// </summary>
public class ZaltevikPauseManager : MonoBehaviour {

	#region Singleton Definition

	private static ZaltevikPauseManager p_Instance = null;
	public static ZaltevikPauseManager instance {
		get {
			if(p_Instance == null) {
				p_Instance = FindObjectOfType(typeof(ZaltevikPauseManager)) as ZaltevikPauseManager;
				if(p_Instance == null) {
					ZaltevikUtil.showLog("Could not locate an ZaltevikPauseManager object. Creating one...");

					GameObject container;
					container = GameObject.Find("UIManager");
					if(container == null)
						container = new GameObject("ZaltevikPauseManager");
					p_Instance = container.AddComponent(typeof(ZaltevikPauseManager)) as ZaltevikPauseManager;
				}
			}
			return p_Instance;
		}
	}

	/// <summary>
	/// Static, so it can be read without the singleton, as the audio manager does.
	/// </summary>
	public static bool isPaused;
	
	#endregion

	private float savedTimeScale;


	private bool hasBeenInitialized;

	//
	// START: public functions

	public void Awake() {
		// Captures the startup time scale so that unpausing restores it instead of assuming 1.
		savedTimeScale = Time.timeScale;
		hasBeenInitialized = true;
	}

	/// <summary>
	/// Resets the state of the pause manager
	/// </summary>
	public void resetPauseManager() {
		// Captures the scale on first use if Awake has not run yet. Also re-enables the component.
		if(!hasBeenInitialized) {
			savedTimeScale = Time.timeScale;
			hasBeenInitialized = true;
		}

		Time.timeScale = savedTimeScale;
		isPaused = false;
		enabled = true;
	}

	void OnApplicationPause() {
		// When the app is backgrounded mid-game, this goes through the GUI pause button so the
		// pause menu appears. It is skipped if already paused or if the GUI manager is absent.
		if(!isPaused && ZaltevikGameManager.instance != null && ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>()) {
			ZaltevikGameManager.instance.GetComponent<ZaltevikGameGUIManager>().onPauseButtonPressed(null);
		}
	}

	/// <summary>
	/// Resets the timeScale to 0 and mutes all the sound;
	/// </summary>
	public void PauseGame() {
		// A time scale of 0 also halts scaled-time waits such as the timed banner.
		Time.timeScale = 0;
		isPaused = true;
		ZaltevikAdManager.instance.ShowAd();

		// pause all sounds
		ZaltevikAudioManager.instance.PauseAllSounds();
	}

	/// <summary>
	/// Resets the timeScale to the value before the pause and unmute all the sound
	/// </summary>
	public void UnPauseGame() {
		Time.timeScale = savedTimeScale;
		isPaused = false;

		// Screens narrower than 1024 pixels hide the banner on resume; wider screens keep it.
		if(Screen.width < 1024)
			ZaltevikAdManager.instance.HideAd();

		// unpause all sounds
		ZaltevikAudioManager.instance.UnPauseAllSounds();

	}

}
