/*
 * Lets touch gestures turn and scale this object's parent. One finger dragging spins it about its
 * own vertical axis, and a two-finger pinch scales it evenly within limits. Gestures whose pointer
 * position hits any UI raycast are ignored. Each time the component is enabled, the parent's scale
 * and rotation are reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class AnimalControl : MonoBehaviour {
	
	/// <summary>
	/// Degrees of turn per pixel of horizontal finger movement.
	/// </summary>
	float rotationRate = 0.5f;

    /// <summary>
    /// Any UI raycast hit at the pointer position counts as being over a control, so gestures there
    /// do not turn or scale the model.
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    void OnEnable()
    {
        transform.parent.localScale = new Vector3(1, 1, 1);
        transform.parent.localEulerAngles = Vector3.zero;
    }

    void LateUpdate () {
        int touchCount = Input.touchCount;
        if(touchCount == 2){
            Touch oneTouch = Input.GetTouch (0);
            Touch twoTouch = Input.GetTouch (1);
            Vector2 oneTouchPrevPos = oneTouch.position - oneTouch.deltaPosition;
            Vector2 twoTouchPrevPos = twoTouch.position - twoTouch.deltaPosition;
            float preTouchDeltaMag = (oneTouchPrevPos - twoTouchPrevPos).magnitude;
            float touchDeltaMag = (oneTouch.position - twoTouch.position).magnitude;
            // Positive when the fingers move closer, so subtracting it shrinks the model. The
            // divisor uses integer division: with a screen width of 1080 it is 54, so fingers
            // closing by 27 pixels lower the scale by 0.5.
            float deltaMagDif = preTouchDeltaMag - touchDeltaMag;
            if (!IsPointerOverUIObject()) transform.parent.localScale -= new Vector3(deltaMagDif / (Screen.width / 20), deltaMagDif / (Screen.width / 20), deltaMagDif / (Screen.width / 20));
            if (!IsPointerOverUIObject())
            {
                // Keeps the scale between 0.5 and 2. Only x is checked because all three axes are
                // always set to the same value.
                if (transform.parent.localScale.x < 0.5f)
                {
                    transform.parent.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                }
                else if (transform.parent.localScale.x > 2f)
                {
                    transform.parent.localScale = new Vector3(2f, 2f, 2f);
                }
            }
        }
        if(touchCount == 1){
            Touch oneTouch = Input.GetTouch (0);
            if (oneTouch.phase == TouchPhase.Moved && !IsPointerOverUIObject()) {
				// Only horizontal movement turns the model; vertical drag is ignored.
				transform.parent.Rotate(0, - oneTouch.deltaPosition.x * rotationRate, 0, Space.Self);
			}
        }
	}
}
