/*
 * Makes the camera follow this object when the Ball enters its trigger.
 */
using UnityEngine;

public class ObjectFollow : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		
		if (other.gameObject.CompareTag ("Ball"))
		{
			Camera.mainCamera.GetComponent<SmoothFollow> ().mTarget = gameObject;
		}
		
		
	}
}
