/*
 * Sizes a square grid cell from the screen height and makes the object square to its parent's
 * height; at a height of 1080 the cells are 86.4 units on each side.
 */
using UnityEngine;
using UnityEngine.UI;

public class sizefit : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        transform.parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.height * .08f, Screen.height * .08f);
        GetComponent<RectTransform>().sizeDelta = new Vector2(transform.parent.GetComponent<RectTransform>().sizeDelta.y, transform.parent.GetComponent<RectTransform>().sizeDelta.y);
    }
}
