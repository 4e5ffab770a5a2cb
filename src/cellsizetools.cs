/*
 * Sizes the grid cells once at Start; both axes are fractions of this RectTransform's width.
 */
using UnityEngine;
using UnityEngine.UI;

public class cellsizetools : MonoBehaviour {
	public float sizex;
	public float sizey;
	void Start () {
    gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2 (GetComponent<RectTransform>().rect.width * sizex, GetComponent<RectTransform>().rect.width * sizey);
	}
}
