/*
 * Steers this object toward target and around objects tagged "Obstacles". Each frame it turns
 * toward the target unless avoidance is on, then moves forward at speed. Two forward rays, offset
 * 7 units to each side, set isThereAnyThing when they hit an obstacle within range and turn it
 * about the up axis. Two sideways rays cast from 4 units behind clear the flag once an obstacle
 * lies beside it, so homing resumes after passing.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
    private int range;
    private float speed;
    private bool isThereAnyThing;
    public GameObject target;
    private float rotationSpeed;
    private RaycastHit hit;

    private void Start()
    {
        // Reach of the forward probes in world units; the sideways probes use a fixed 10.
        range = 80;
        speed = 10f;
        rotationSpeed = 15f;
    }

    private void Update()
    {
        if (!isThereAnyThing)
        {
            var rotationAngle =Quaternion.LookRotation(target.transform.position - transform.position);
            // Slerp with Time.deltaTime as the blend moves a fraction of the remaining angle each
            // frame, e.g. about 1/60 of it at 60 fps, so the turn slows as it nears the target.
            transform.rotation =Quaternion.Slerp(transform.rotation, rotationAngle, Time.deltaTime);
        }
        transform.Translate(Vector3.forward * Time.deltaTime * speed);
        var position = transform.position;
        var posTransformRight = transform.right;
        var forwardTransform = transform.forward;

        // hit holds the result of whichever cast ran last, and the second cast has no tag test, so
        // the inner check below tests the tag again.
        if ((Physics.Raycast(position + posTransformRight * 7f, forwardTransform, out hit, range) && hit.collider.gameObject.CompareTag("Obstacles"))
            || Physics.Raycast(
                position - posTransformRight * 7f,
                forwardTransform, out hit, range))
        {
            if (hit.collider.gameObject.CompareTag("Obstacles"))
            {
                isThereAnyThing = true;
                transform.Rotate(Vector3.up * Time.deltaTime * rotationSpeed);
            }
        }

        if ((Physics.Raycast(transform.position - transform.forward * 4f, transform.right, out hit, 10f) && hit.collider.gameObject.CompareTag("Obstacles"))
            || Physics.Raycast(transform.position - transform.forward * 4f, -transform.right, out hit, 10f))
        {
            if (hit.collider.gameObject.CompareTag("Obstacles"))
            {
                isThereAnyThing = false;
            }
        }
        var transformPosition = transform.position;
        // These lines appear only in the Scene view and do not affect movement.
        Debug.DrawRay(transformPosition + transform.right * 7f, transform.forward * 20f,
            Color.red);
        Debug.DrawRay(transformPosition - transform.right * 7f,  transform.forward * 20f,
            Color.red);
        Debug.DrawRay(transformPosition - transform.forward * 4f, -transform.right * 20f,
            Color.yellow);
        Debug.DrawRay(transformPosition - transform.forward * 4f, transform.right * 20f,
            Color.yellow);
    }

}
