/*
 * Moves up to four border objects onto the main camera's visible edges once, when the scene
 * starts, offsetting each by its BoxCollider size; any border left unassigned is skipped.
 */
using UnityEngine;

public class CamBorderScript : MonoBehaviour{

	public GameObject topBorder;
	public GameObject bottomBorder;
	public GameObject leftBorder;
	public GameObject rightBorder;
	
	public float factor = 1;

	void Start(){

		// sign is 1 when this object's z is positive and -1 otherwise, and it decides whether the
		// side borders shift inward or outward: with camLeft -10, collider width 2 and factor 1, z
		// > 0 gives x -8 and z <= 0 gives x -12.
		int sign = -1;
		if(transform.position.z > 0) sign = 1;

		// The camera's y position times factor is the depth passed to ViewportToWorldPoint, so the
		// edges are measured at that distance from the camera.
		float camLeft 	= Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.y*factor)).x;
		float camRight 	= Camera.main.ViewportToWorldPoint(new Vector3(1, 0, Camera.main.transform.position.y*factor)).x;
		float camBottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.transform.position.y*factor)).y;
		float camTop 		= Camera.main.ViewportToWorldPoint(new Vector3(0, 1, Camera.main.transform.position.y*factor)).y;

		if(leftBorder != null){
			leftBorder.transform.position = new Vector3((camLeft+ sign*leftBorder.GetComponent<BoxCollider>().size.x / factor), leftBorder.transform.position.y, leftBorder.transform.position.z);
		}
		
		if(rightBorder != null){
			rightBorder.transform.position = new Vector3((camRight - sign*rightBorder.GetComponent<BoxCollider>().size.x / factor), rightBorder.transform.position.y, rightBorder.transform.position.z);
		}
		
		if(bottomBorder != null){
			bottomBorder.transform.position = new Vector3(bottomBorder.transform.position.x, (camBottom - bottomBorder.GetComponent<BoxCollider>().size.y * 0.5f / factor), bottomBorder.transform.position.z);
		}
		
		if(topBorder != null){
			topBorder.transform.position = new Vector3(topBorder.transform.position.x, (camTop + topBorder.GetComponent<BoxCollider>().size.y * 0.5f / factor), topBorder.transform.position.z);
		}
	}

}
