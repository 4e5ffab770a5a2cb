/*
 * A drop target for letter tiles: a drop on an empty slot takes the dragged tile, and a drop on a
 * full one swaps the two tiles. After either move it notifies the nearest ancestor that implements
 * IHasChanged, so the answer text is rebuilt.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class slot : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// The tile in this slot is its first child, or null if it has none.
    /// </summary>
    public GameObject item
    {
        get
        {
            if(transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }

    /// <summary>
    /// Set on spacer slots, which ignore every drop.
    /// </summary>
    public bool emptySlot;

    public void OnDrop(PointerEventData eventData)
    {
        if (!emptySlot)
        {
            if (!item)
            {
                dragHendeler.itemBeingDragged.transform.SetParent(this.transform);
                dragHendeler.itemBeingDragged.transform.localPosition = new Vector3(0f, 0f, 0f);
                ExecuteEvents.ExecuteHierarchy<IHasChanged>(gameObject, null, (x, y) => x.HasChanged());
            }
            else
            {
                Transform ExistingItem = transform.GetChild(0);
                // The dragged tile still has its original parent at this point, so the tile
                // already here moves there, which makes the drop a swap.
                ExistingItem.SetParent(dragHendeler.itemBeingDragged.transform.parent);
                ExistingItem.transform.localPosition = new Vector3(0f, 0f, 0f);

                dragHendeler.itemBeingDragged.transform.SetParent(transform);
                dragHendeler.itemBeingDragged.transform.localPosition = new Vector3(0f, 0f, 0f);
                // Walks up from this slot to the first object implementing IHasChanged and calls
                // HasChanged there.
                ExecuteEvents.ExecuteHierarchy<IHasChanged>(gameObject, null, (x, y) => x.HasChanged());
            }
        }
    }
}
