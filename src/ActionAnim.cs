/*
 * Each click on this object advances a wrapping animation index, hides the tap hint owned by the
 * scene's pinchzoomrotate, and sends the index plus an "action" trigger to the Animator.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionAnim : MonoBehaviour {
    public Animator anim;
    int posAnim;
    public int AnimationLength;

    pinchzoomrotate pinchzoom;

    // Use this for initialization
    void Start () {
        pinchzoom = FindObjectOfType<pinchzoomrotate>();
        posAnim = 0;

	}

    void OnMouseDown()
    {
        // With AnimationLength 3, clicks give 1, 2, 0, 1; at 0 or below the index stays 0.
        if (AnimationLength > 0)
        {
            if (posAnim < AnimationLength - 1)
            {
                posAnim += 1;
            }
            else
            {
                posAnim = 0;
            }
        }
        
        pinchzoom.UITap.SetActive(false);
        print(posAnim);
        anim.SetInteger("anim", posAnim);
        anim.SetTrigger("action");
    }
}
