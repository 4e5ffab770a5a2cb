/*
 * Places the object once at a screen-relative point, then removes this component so it never moves
 * again.
 */
using UnityEngine;

public class Position : MonoBehaviour {

	public Vector3 margin;
	public Vector3 marginHeight;
	public Camera mycam;
	void Start () {
		// For 1920x1080 with margin.x 0.5 and marginHeight.x 0.1, x is 960 + 108 = 1068 px;
		// margin.z is the depth from the camera.
		transform.localPosition = mycam.ScreenToWorldPoint (new Vector3 (Screen.width * margin.x + (Screen.height*marginHeight.x), Screen.height * margin.y + (Screen.height * marginHeight.y), margin.z));
		Destroy (GetComponent<Position> ());
	}
}
