/*
 * Slides a platform toward its destination transform while activated and back toward its start
 * transform otherwise, at speed units per second, and marks both end points in the scene view.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Transform initialPosition;
    public Transform destinationPosition;
    public Transform platformTrigger;

    public float speed;

    /// <summary>
    /// PlatformTrigger writes this flag; the platform only reads it, so it keeps heading to
    /// whichever end the flag last chose.
    /// </summary>
    public bool activated;

    public Vector3 moveDirection;

    public Animator animator;

    void Start()
    {
        // Direction of travel from the start to the destination.
        moveDirection = (destinationPosition.position - initialPosition.position).normalized;
    }

    void Update()
    {
        if (activated)
        {
            // The step stops on the destination.
            if (Vector3.Distance(transform.position, destinationPosition.position) > 0.01f)
            {
                // MoveTowards never overshoots: with speed 2 and a 0.016 s frame, each step is at
                // most 0.032 units, and the last one lands exactly on the target.
                transform.position = Vector3.MoveTowards(transform.position, destinationPosition.position, speed * Time.deltaTime);
            }
        }
        else if (Vector3.Distance(transform.position, initialPosition.position) > 0.01f)
        {
            // Returning stops on the start.
            transform.position = Vector3.MoveTowards(transform.position, initialPosition.position, speed * Time.deltaTime);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        if (initialPosition != null)
            Gizmos.DrawSphere(initialPosition.position, 0.25f);

        Gizmos.color = Color.red;
        if (destinationPosition != null)
            Gizmos.DrawSphere(destinationPosition.position, 0.25f);

        Gizmos.color = Color.yellow;
    }
}
