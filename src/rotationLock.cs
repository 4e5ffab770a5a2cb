/*
 * Every frame copies the world rotation of its great-grandparent transform onto this object.
 */
using UnityEngine;

public class rotationLock : MonoBehaviour {

    void Update()
    {
        transform.rotation = transform.parent.parent.parent.rotation;
    }
}
