/*
 * Touch controls for a model. A two-finger pinch scales it, a one-finger horizontal drag turns it
 * around Y, and holding R spins it. Touches only count when they fall inside touchArea.
 */
using UnityEngine;

public class rotateQuiz : MonoBehaviour {

	private float jarakMove;
    private float TouchBegin;
    private float TouchMove;

    private Rect touchArea;

    void Start () {
        // Computed once. The area leaves a margin of 10% of screen height on the left and right
        // and covers the bottom 83% of the height; for 1920x1080 that is x 108 to 1812 and y 0 to
        // about 896.
        touchArea = new Rect(Screen.height * 0.1f,0, Screen.width - (Screen.height * 0.2f),Screen.height * 0.83f);
	}
	
	void Update () {
        if (Input.touchCount == 2)
        {
             if (touchArea.Contains(Input.GetTouch(0).position))
            {
                if (touchArea.Contains(Input.GetTouch(1).position))
                {
                    Touch finger1 = Input.GetTouch(0);
                    Touch finger2 = Input.GetTouch(1);

                    Vector2 finger1Prev = finger1.position - finger1.deltaPosition;
                    Vector2 finger2Prev = finger2.position - finger2.deltaPosition;

                    float prevMagnitude = (finger1Prev - finger2Prev).magnitude;
                    float magnitude = (finger1.position - finger2.position).magnitude;

                    // Positive when the fingers move together, so the model shrinks. Dividing by
                    // screen height means a pinch across the full height changes the scale by 1.
                    float magnitudediff = prevMagnitude - magnitude;

                    transform.localScale -= new Vector3(magnitudediff / Screen.height, magnitudediff / Screen.height, magnitudediff / Screen.height);
                    // The scale is clamped to 0.3 to 2.0, checked on x only, and all axes are set
                    // together.
                    if (transform.localScale.x < 0.3f)
                    {
                        transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    }
                    else if (transform.localScale.x > 2.0f)
                    {
                        transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                    }
                }
            }
        }
        if (Input.touchCount == 1)
        {
            if (touchArea.Contains(Input.GetTouch(0).position))
            {
                Touch touch = Input.GetTouch(0);
                // jarakMove is reset each frame so a stationary touch adds no rotation.
                jarakMove = 0.0f;
                if (touch.phase == TouchPhase.Began)
                {
                    TouchBegin = Input.GetTouch(0).position.x;
                }
                if (touch.phase == TouchPhase.Moved) //bergerak
                {
                    TouchMove = Input.GetTouch(0).position.x;
                    // A rightward drag of 10 px gives jarakMove 10 and a rotation of -10 degrees.
                    // TouchBegin is then reset, so each frame applies only its own movement.
                    jarakMove = -(TouchBegin - TouchMove);
                    TouchBegin = Input.GetTouch(0).position.x;
                    transform.Rotate(0, -jarakMove, 0);
                }
            }
        }
        if (Input.GetKey(KeyCode.R)) //berputar
        {
            // 10 degrees per frame, so the spin speed depends on frame rate.
            transform.Rotate(0, -10, 0);
        }
    }
}
