using UnityEngine;

/// <summary>
/// Use this script to draw the direction where the player is lookign at
/// </summary>
public class DrawingAimDirection : MonoBehaviour
{
    /// <summary>
    /// A unit vector, or zero unless vertical input is positive. A zero vector stays zero when
    /// normalised.
    /// </summary>
    Vector2 m_direction = Vector2.zero;
    private float m_angle;

    private LineRenderer m_lineRenderer;

    /// <summary>
    /// Length in world units of the drawn aim line.
    /// </summary>
    public float m_displayLength = 3f;
    // Use this for initialization
    void Start()
    {
        Debug.Log("DrawingAimDirectionStarted");
        m_lineRenderer = gameObject.GetComponent<LineRenderer>();
        m_lineRenderer.enabled = true;
    }

    /// <summary>
    /// Look for the direction of the player
    /// </summary>
    void Inputs()
    {
        // Get horizontal input
        float _horizInput = Input.GetAxis("Horizontal");

        // Get vertical input
        float _verticInput = Input.GetAxis("Vertical");

        // constuct the direction from the inputs
        m_direction = (_verticInput > 0) ? new Vector2(_horizInput, _verticInput) : Vector2.zero;

        // Normalize the direction
        m_direction.Normalize();
    }

    // Update is called once per frame
    void Update()
    {
        // Look for direction inputs
        Inputs();

        // Set the line renderer position
        m_lineRenderer.positionCount = 2;

        // set the start position
        m_lineRenderer.SetPosition(0, transform.position);

        // calulate end position
        m_lineRenderer.SetPosition(1, transform.position + (Vector3)m_direction * m_displayLength);
    }

    /// <summary>
    /// Return the current direction where the player is aiming
    /// </summary>
    public Vector2 GetDirection()
    {
        // For example, input (1, 1) returns about (0.71, 0.71), and downward or neutral vertical
        // input returns zero.
        return m_direction;
    }
}
