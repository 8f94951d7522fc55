/*
 * Forwards analytics events to the wrapper's trackEvent, and sends a one-time event when a world's
 * star total reaches three stars per level.
 */
using UnityEngine;

using zaltevik;

public class ZaltevikAnalyticsManager : MonoBehaviour {

	#region Singleton Definition

	private static ZaltevikAnalyticsManager an_Instance = null;
	public static ZaltevikAnalyticsManager instance {
		get {
			if(an_Instance == null) {
				an_Instance = FindObjectOfType(typeof(ZaltevikAnalyticsManager)) as ZaltevikAnalyticsManager;
				if(an_Instance == null) {
					ZaltevikUtil.showLog("Could not locate an ZaltevikAnalyticsManager object. Creating one...");

					GameObject container;
					container = GameObject.Find("UIManager");
					if(container == null)
						container = new GameObject("ZaltevikAnalyticsManager");
					an_Instance = container.AddComponent(typeof(ZaltevikAnalyticsManager)) as ZaltevikAnalyticsManager;
				}
			}
			return an_Instance;
		}
	}

	#endregion

	// Track an event : use this one to track events for crazyshuttle
	public void TrackEvent(string _category, string _action, string _label, int _val) {
		ZaltevikWrapper.getInstance().trackEvent(_category, _action, _label, _val);
	}

	// Check and send the "Win world  x with all stars" event
	public void sendWorldAllStarUnique(int _world) {
		// Fires only when the world holds every star, NB_LEVEL_PER_WORLD times 3, and the saved
		// flag is still 0.
		if(PlayerPrefs.GetInt("WORLD" + _world + "_ALL_STAR_UNIQUE", 0) == 0 &&
		   PlayerPrefs.GetInt("WORLD" + _world + "_NB_STAR", 0) == ZaltevikGameManager.NB_LEVEL_PER_WORLD * 3) {
			instance.TrackEvent ("CrazyShuttle", "WAllStar", "W" + _world, 0);
			
			// Saving the flag makes the event fire only once for the data in PlayerPrefs.
			PlayerPrefs.SetInt("WORLD" + _world + "_ALL_STAR_UNIQUE", 1);
		}
	}
}
