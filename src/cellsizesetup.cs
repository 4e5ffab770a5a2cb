/*
 * Makes the grid cells square, sized to this rect's height, once at start.
 */
using UnityEngine;

public class cellsizesetup : MonoBehaviour {

	void Start () {
		transform.GetComponent<UnityEngine.UI.GridLayoutGroup> ().cellSize = new Vector2 (GetComponent<RectTransform> ().rect.height , GetComponent<RectTransform> ().rect.height );
	}
}
