using System;
using System.Collections;
using UnityEngine;

public enum Priority {
	LOW,
	MEDIUM,
	HIGH
}

/// <summary>
/// Tools shared by the Zaltevik classes: logs, waits in real time, the shared image and the device's date.
/// </summary>
public static class ZaltevikUtil {

	public static bool displayLogs = true;

	public static void showLog(string _message) {
		showLog(_message, 0);
	}

	public static void showLog(string _message, Priority _priority) {
		showLog(_message, (int)_priority);
	}

	/// <summary>
	/// Shows a message in the console: priority 0 as a log, 1 as a warning, 2 as an error.
	/// </summary>
	public static void showLog(string _message, int _priority) {
		if(!displayLogs) {
			return;
		}

		switch(_priority) {
		case 0:
			Debug.Log(_message);
			break;
		case 1:
			Debug.LogWarning(_message);
			break;
		default:
			Debug.LogError(_message);
			break;
		}
	}

	/// <summary>
	/// Waits for the given seconds of real time, so that it ends even while the game is paused.
	/// </summary>
	public static IEnumerator WaitForSecRealtime(float _seconds) {
		float end = Time.realtimeSinceStartup + _seconds;
		while(Time.realtimeSinceStartup < end) {
			yield return null;
		}
	}

	public static string GetFacebookURLImage() {
		return ZaltevikConstants.URL_FACEBOOK_IMAGE;
	}

	// seconds since 1970, UTC
	public static long getTimestamp() {
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// the device's offset from UTC, in minutes
	public static int getTimezoneOffset() {
		return (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
	}
}
