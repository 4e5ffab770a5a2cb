/*
 * Resizes the GridLayoutGroup on the same object relative to its parent's RectTransform, half a
 * second after start. Start caches both components and waits. layoutEdit then multiplies the
 * configured values by the parent's width or height, chosen by the width flag, and writes the
 * results into cell size, spacing and padding.
 */
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

public class layoutGroupSize : MonoBehaviour
{
    private GridLayoutGroup grid;
    /// <summary>
    /// Cell size and spacing values are fractions of the chosen parent dimension, so with cellsizeX
    /// 0.2 and a parent width of 800, cells are 160 units wide.
    /// </summary>
    public float cellsizeX;
    public float cellsizeY;
    public float spasingY;
    public float spasingX;
    public int paddingleft;
    public int paddingright;
    public int paddingtop;
    public int paddingbottom;

    RectTransform parentObj;
    public bool width;

    IEnumerator Start()
    {
        parentObj = transform.parent.GetComponent<RectTransform>();
        grid = GetComponent<GridLayoutGroup>();

        yield return new WaitForSeconds(0.5f);
        layoutEdit();
    }

    private void layoutEdit()
    {
        if (width)
        {
            grid.cellSize = new Vector2(cellsizeX * parentObj.rect.width, cellsizeY * parentObj.rect.width);
            grid.spacing = new Vector2(spasingX * parentObj.rect.width, spasingY * parentObj.rect.width);
            // Padding uses integer math: the dimension is truncated, multiplied, then divided by
            // 10 with truncation, so paddingbottom 3 at width 805 gives 3*805/10 = 241.
            grid.padding.bottom = paddingbottom * (int)parentObj.rect.width / 10;
            grid.padding.top = paddingtop * (int)parentObj.rect.width / 10;
            grid.padding.left = paddingleft * (int)parentObj.rect.width / 10;
            grid.padding.right = paddingright * (int)parentObj.rect.width / 10;
        }
        else
        {
            grid.cellSize = new Vector2(cellsizeX * parentObj.rect.height, cellsizeY * parentObj.rect.height);
            grid.spacing = new Vector2(spasingX * parentObj.rect.height, spasingY * parentObj.rect.height);
            grid.padding.bottom = paddingbottom * (int)parentObj.rect.height / 10;
            grid.padding.top = paddingtop * (int)parentObj.rect.height / 10;
            grid.padding.left = paddingleft * (int)parentObj.rect.height / 10;
            grid.padding.right = paddingright * (int)parentObj.rect.height / 10;
        }
    }

}
