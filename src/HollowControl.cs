/*
 * Touch controls for inspecting a model: two fingers pinch to scale the parent, and one finger
 * drags to spin this object about its local Y axis. doubleTouch blocks rotation from the start of
 * a pinch until no finger is down. singleTouch marks a drag in progress so its start point is
 * taken only once.
 */
using UnityEngine;

public class HollowControl : MonoBehaviour
{
    private Vector2 TouchBegin = new Vector2();
    private Vector2 TouchMove = new Vector2();
    private Vector2 rotateDistance = new Vector2();

    bool doubleTouch;
    bool singleTouch;

    // Update is called once per frame
    void Update()
    {
        #region zoomModel?
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPreviousPosition = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePreviousPosition = touchOne.position - touchOne.deltaPosition;

            float distancePrev = (touchZeroPreviousPosition - touchOnePreviousPosition).magnitude;
            float distanceNow = (touchZero.position - touchOne.position).magnitude;
            float zoomDistance = distancePrev - distanceNow;
            // Screen.width / 20 is integer division. On a 1080-pixel-wide screen the divisor is
            // 54, so fingers moving 27 pixels farther apart give zoomDistance -27 and add 0.5 to
            // every axis.
            transform.parent.localScale -= new Vector3(zoomDistance / (Screen.width / 20), zoomDistance / (Screen.width / 20), zoomDistance / (Screen.width / 20));
            // Only x is tested because every axis gets the same change; out-of-range scale is
            // reset to a uniform 0.5 or 2.
            if (transform.parent.localScale.x < 0.5)
            {
                transform.parent.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            }
            else if (transform.parent.localScale.x > 2f)
            {
                transform.parent.localScale = new Vector3(2f, 2f, 2f);
            }
            // Set from the first two-finger frame until every finger is up, so the finger left after
            // a pinch does not start a rotate.
            if (!doubleTouch)
            {
                doubleTouch = true;
                singleTouch = false;
            }
            if (touchZero.phase == TouchPhase.Ended && touchOne.phase == TouchPhase.Ended)
            {
                doubleTouch = false;
            }
        }
        else if (Input.touchCount == 0)
        {
            doubleTouch = false;
        }
        #endregion

        #region rotate
        if (Input.touchCount == 1 && doubleTouch == false)
        {
            Touch touchOne = Input.GetTouch(0);

            // Reset on each one-finger frame, so a finger that does not move gives no rotation.
            rotateDistance = Vector2.zero;
            if (!singleTouch)
            {
                singleTouch = true;
                TouchBegin = Input.GetTouch(0).position;

                doubleTouch = false;
            }
            if (touchOne.phase == TouchPhase.Moved)
            {
                TouchMove = Input.GetTouch(0).position;

                // This is the motion since the last moved frame; TouchBegin then takes the current
                // position. A 10-pixel drag to the right gives Rotate(0, -10, 0), one degree per
                // pixel.
                rotateDistance = -(TouchBegin - TouchMove);

                transform.Rotate(0, -rotateDistance.x, 0);
                TouchBegin = Input.GetTouch(0).position;
            }
            if (touchOne.phase == TouchPhase.Ended)
            {
                singleTouch = false;
            }
        }
        #endregion
    }
}
