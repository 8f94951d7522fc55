/*
 * Sends usage statistics as GET requests whose query strings carry device and game details, and
 * keeps some failed requests in PlayerPrefs for a later retry. The two StartSend methods build a
 * URL and start sendStatData. That coroutine waits one second, sends the request, and on DNS or
 * unknown-host errors prepends the URL to a semicolon-separated list. The list is stored under
 * SEND_LEVEL_STAT or SEND_APPLICATION_STAT. sendAllSavedData replays both lists, removing each
 * entry before its retry has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZaltevikStatsManager : MonoBehaviour
{
	//////////////////////////Methods//////////////////////////
	#region Singleton
	private static ZaltevikStatsManager an_Instance = null;
	public static ZaltevikStatsManager instance {
		get{
			if (an_Instance == null) {
				an_Instance =FindObjectOfType(typeof(ZaltevikStatsManager)) as ZaltevikStatsManager;
				if (an_Instance == null){
					ZaltevikUtil.showLog("Could not locate an ZaltevikStatsManager object. Creating one...");
					GameObject go = GameObject.Find("UIManager");
					if(go == null) go = new GameObject("ZaltevikStatsManager");
					an_Instance = go.AddComponent(typeof(ZaltevikStatsManager)) as ZaltevikStatsManager;
				}
			}
			return an_Instance;
		}
	}
	
	#endregion Singleton
	
	public void StartSendLevelData(int _world, int _level, int _nbStar, float _time, int _state){
		// A zero or negative time skips the level stat entirely, and nothing is stored for a later
		// retry.
		if(_time <= 0f){
			return;
		}
        // Values are concatenated into the query string as they are, and each wrapper getter is
        // called at the moment the URL is built.
        string level_url = "http://stats-api.example/update/game/level?world=" + _world + "&level=" + _level + "&star=" + _nbStar + "&time=" + _time + "&state=" + _state + "&udid=" + zaltevik.ZaltevikWrapper.getInstance().getDeviceUDID() + "&package=" + zaltevik.ZaltevikWrapper.getInstance().getPackageName() + "&version=" + zaltevik.ZaltevikWrapper.getInstance().getVersionCode() + "&date=" + ZaltevikUtil.getTimestamp() + "&dateOffset=" + ZaltevikUtil.getTimezoneOffset() + "&network=" + zaltevik.ZaltevikWrapper.getInstance().isNetworkReachable();
		StartCoroutine(this.sendStatData(level_url,"SEND_LEVEL_STAT"));
	}
	
	public void StartSendApplicationData() {
        string application_url = "http://stats-api.example/update/application/launch?package=" + zaltevik.ZaltevikWrapper.getInstance().getPackageName() + "&version=" + zaltevik.ZaltevikWrapper.getInstance().getVersionCode() + "&udid=" + zaltevik.ZaltevikWrapper.getInstance().getDeviceUDID() + "&date=" + ZaltevikUtil.getTimestamp() + "&dateOffset=" + ZaltevikUtil.getTimezoneOffset() + "&lang=" + zaltevik.ZaltevikWrapper.getInstance().getLanguage() + "&country=" + zaltevik.ZaltevikWrapper.getInstance().getCountry() + "&model=" + zaltevik.ZaltevikWrapper.getInstance().getDeviceModel() + "&network=" + zaltevik.ZaltevikWrapper.getInstance().isNetworkReachable() + "&installedFrom=" + zaltevik.ZaltevikWrapper.getInstance().getInstallerPackageName();
		StartCoroutine(this.sendStatData(application_url,"SEND_APPLICATION_STAT"));
	}
	
	private IEnumerator sendStatData(string _url,string _prefKey){
		ZaltevikUtil.showLog("statsUrl:"+_url);
		yield return new WaitForSeconds(1.0f);
		WWW www = new WWW(_url);
		yield return www;
		// Success only means that no error was reported; the response body is never read.
		if( www.error == null ) {
			ZaltevikUtil.showLog("Stat sent !");
		}else{
			ZaltevikUtil.showLog("Send stat to server failed ERROR: "+www.error, 2);
			// Only these two error texts cause the URL to be kept. Any other failure is logged and
			// the stat is dropped.
			if(www.error.Contains("(Could not contact DNS servers)") || www.error.Contains("UnknownHostException")){
				// Prepends the URL: with "B;" already stored, a failed A leaves "A;B;".
				PlayerPrefs.SetString(_prefKey,_url+";"+ PlayerPrefs.GetString(_prefKey));
			}
			yield return null;
		}
	}
	
	public void sendAllSavedData() {
		sendSavedData("SEND_LEVEL_STAT");
		sendSavedData("SEND_APPLICATION_STAT");
	}
	private void sendSavedData(string _prefKey){
		string statsData = PlayerPrefs.GetString(_prefKey);
		// Splitting "A;B;" yields A, B and a trailing empty string; the length check skips the
		// empty one. An empty preference yields a single empty entry, so nothing is sent.
		string[] parsingStat = statsData.Split(';');
		for (int index = 0; index < parsingStat.Length;++index) {
			if(parsingStat[index].Length > 0){
				StartCoroutine(this.sendStatData(parsingStat[index].Replace(";",string.Empty),_prefKey));
				// Removes the entry while its coroutine is still in the one-second wait. If the
				// retry fails the same way, sendStatData prepends it again. Replace removes every
				// copy of "A;", so duplicates collapse, although each copy in the array is still
				// sent.
				PlayerPrefs.SetString(_prefKey,PlayerPrefs.GetString(_prefKey).Replace( parsingStat[index]+";",string.Empty));
			}
		}
	}
}
