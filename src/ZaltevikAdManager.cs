/*
 * Controls a single banner ad: it is created once and is never shown while the wrapper reports the
 * banner as removed. ShowTimedAd shows the banner for a fixed time on screens up to 480 pixels
 * tall and keeps it visible on taller ones. ShowAd and HideAd stop a running timed coroutine
 * first, so its pending hide cannot override them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using zaltevik;

public class ZaltevikAdManager : MonoBehaviour {

	#region Singleton Definition

	private static ZaltevikAdManager ad_Instance = null;
	public static ZaltevikAdManager instance {
		get {
			if(ad_Instance == null) {
				ad_Instance = FindObjectOfType(typeof(ZaltevikAdManager)) as ZaltevikAdManager;
				if(ad_Instance == null) {
					ZaltevikUtil.showLog("Could not locate an ZaltevikAdManager object. Creating one...");

					GameObject container;
					container = GameObject.Find("UIManager");
					if(container == null)
						container = new GameObject("ZaltevikAdManager");
					ad_Instance = container.AddComponent(typeof(ZaltevikAdManager)) as ZaltevikAdManager;
				}
			}
			return ad_Instance;
		}
	}

	#endregion

	private bool adGenerated;

	/// <summary>
	/// Seconds the timed banner stays visible; WaitForSeconds counts scaled time, so the hide is
	/// delayed while Time.timeScale is 0.
	/// </summary>
	private float timedAdDuration = 5f;

	//
	// START: public functions

	public void GenerateAd() {
		if(ZaltevikWrapper.getInstance().isBannerRemoved()) {
			return;
		}

		if(adGenerated) {
			return;
		}

		ZaltevikWrapper.getInstance().createBanner(ZaltevikWrapper.ANDROID_AD_TOP | ZaltevikWrapper.ANDROID_AD_CENTER);
		adGenerated = true;
	}

	public void ShowAd() {
		if(!adGenerated) {
			return;
		}

		if(ZaltevikWrapper.getInstance().isBannerRemoved()) {
			return;
		}

		// Stopping by name works because the coroutine was started by name.
		StopCoroutine("showTimedAd");
		ZaltevikWrapper.getInstance().showBanner();
	}

	public void HideAd() {
		if(!adGenerated) {
			return;
		}

		StopCoroutine("showTimedAd");
		ZaltevikWrapper.getInstance().hideBanner();
	}

	public void ShowTimedAd() {
		if(!adGenerated) {
			return;
		}

		if(ZaltevikWrapper.getInstance().isBannerRemoved()) {
			return;
		}

		if(Screen.height <= 480) {
			StartCoroutine("showTimedAd");	
		} else {
			ShowAd();
		}
	}


	private IEnumerator showTimedAd() {
		ZaltevikWrapper.getInstance().showBanner();

		yield return new WaitForSeconds(timedAdDuration);

		ZaltevikWrapper.getInstance().hideBanner();
	}
}
