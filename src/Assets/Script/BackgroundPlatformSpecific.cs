/*
 * Enlarges the background at startup on wide screens: by 1.2 from ratio 1.67, by 1.1 from 1.33.
 */
using UnityEngine;
using zaltevik;

public class BackgroundPlatformSpecific : MonoBehaviour {

	void Awake ()
	{
		if (ZaltevikUIManager.instance.realScreenRatio >= 1.67f)
		{
			transform.localScale = transform.localScale * 1.2f;
		}
		else
		{
			if (ZaltevikUIManager.instance.realScreenRatio >= 1.33f)
			{
				transform.localScale = transform.localScale * 1.1f;
			}
		}
	}
}
