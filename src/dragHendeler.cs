/*
 * Lets a letter tile follow the pointer and go back to its place when no slot takes it. While it
 * is dragged, the tile is published in the static itemBeingDragged and stops blocking raycasts, so
 * the slot under the pointer receives the drop; slot.OnDrop runs before OnEndDrag and reparents
 * the tile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class dragHendeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 startPosition;
    private Transform startParent;
    public static GameObject itemBeingDragged;
    int dragCount;

    // Start is called before the first frame update
    void Start()
    {
        
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        dragCount = 0;
        itemBeingDragged = gameObject;
        startPosition = transform.position;
        startParent = transform.parent;
        // Without this, the tile under the pointer would take the drop event itself, not the slot
        // below it.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    public void OnDrag(PointerEventData eventData)
    {
        dragCount += 1;
        transform.position = Input.mousePosition;
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        print("gagal");
        itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // An unchanged parent means no slot accepted the drop, so the tile snaps back to where the
        // drag began.
        if (transform.parent == startParent)
        {
            transform.position = startPosition;
        }
    }
}
