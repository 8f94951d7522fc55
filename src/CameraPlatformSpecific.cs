/*
 * Sets the main camera's orthographic size from the UI manager's screen ratio, testing the widest
 * threshold first: a ratio of 1.6 gets 6.53, and below 1.33 the size is left unchanged.
 */
using UnityEngine;

public class CameraPlatformSpecific : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        if (ZaltevikUIManager.instance.realScreenRatio >= 1.67f)
        {
            Camera.mainCamera.orthographicSize = 5.53f;
        }
        else if (ZaltevikUIManager.instance.realScreenRatio >= 1.5f)
        {
            Camera.mainCamera.orthographicSize = 6.53f;
        }
        else if (ZaltevikUIManager.instance.realScreenRatio >= 1.33f)
        {
            Camera.mainCamera.orthographicSize = 8f;
        }
	}

}
