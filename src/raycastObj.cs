/*
 * Casts a forward ray each frame and flags what lies ahead. While the animator's eat bool is on it
 * sets frontFood; otherwise, while walk is on, it sets frontEnemy. The ray is 2 longer than the
 * parent AnimalsAI3's distance.
 */
using UnityEngine;

public class raycastObj : MonoBehaviour {
    public Transform otherTransform;
    Vector3 relativePoint;

    float rayLength;

    public bool frontFood;
    public bool frontEnemy;
    Animator anim;
    // Use this for initialization
    void Start()
    {
        anim = transform.GetComponent<Animator>();
        // Read once, so later changes to distance are not picked up, and the parent must carry
        // AnimalsAI3.
        rayLength = transform.parent.GetComponent<AnimalsAI3>().distance+2;
    }

    // Update is called once per frame
    void Update()
    {

        Ray ray = new Ray(transform.position, transform.forward);

        Debug.DrawRay(transform.position, transform.forward * (rayLength), Color.red);

        if (anim.GetBool("eat"))
        { 
            

            RaycastHit hit;

            // A flag becomes true only on a hit with its tag and false only when nothing is hit; a
            // hit on another tag leaves it as it was.
            if (Physics.Raycast(ray, out  hit, rayLength))
            {

                if (hit.collider.tag == "food")
                {

                    frontFood = true;
                }
            }
            else {
                frontFood = false;
            }
    
        
        }
        else if(anim.GetBool("walk"))
        {
            RaycastHit hit;

            if (Physics.Raycast(ray, out  hit, rayLength))
            {

                if (hit.collider.tag == "animal")
                {

                    frontEnemy = true;
                }
            }
            else {
                frontEnemy = false;
            }
        }
        

    }
}
