using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Transform initialPosition;
    public Transform destinationPosition;
    public Transform platformTrigger;

    public float speed;

    public bool activated;

    public Vector3 moveDirection;

    public Animator animator;

    void Start()
    {
        // Direction is fixed at start, so moving either end point at runtime does not change the
        // path.
        moveDirection = (destinationPosition.position - initialPosition.position).normalized;
    }

    void Update()
    {
        if (activated)
        {
            // The platform stops within 0.01 units of the destination; one frame of speed times
            // deltaTime can step past it and then keep going.
            if (Vector3.Distance(transform.position, destinationPosition.position) > 0.01f)
            {
                transform.position += moveDirection * speed * Time.deltaTime;
            }
        }
        else if (Vector3.Distance(transform.position, initialPosition.position) > 0.01f)
        {
            // Returning uses the reversed start direction, so the platform only travels along the
            // line between the two points.
            transform.position -= moveDirection * speed * Time.deltaTime;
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
