using UnityEngine;

/// <summary>
/// Movement for the bubble shell. Setup is deferred to the first UpdateMovement call.
/// </summary>
public class FloattingMovement : MovementShellBase
{
    /// <summary>
    /// Check for when the player is floatting on the water with his hat
    /// </summary>
	bool m_isFloatting = false;

    /// <summary>
    /// How long will the effect last ?
    /// </summary>
	public float m_bubbleLifeTime = 2f;
    /// <summary>
    /// Max speed of the floatting effect
    /// </summary>
	public float m_floattingSpeed = 5f;

    /// <summary>
    /// Speed falls linearly to 0 over m_bubbleLifeTime. For example, 5 / 2 = 2.5 per second gives a
    /// 2 s float. A lifetime of 0 gives infinite decay, so the float ends on its first frame.
    /// </summary>
    float m_speed = 0f;
    float m_decAmount = 0f;

    Vector2 m_floattingDirection = Vector2.zero;

    FloattingShellController m_floattingShellController = null;

    /// <summary>
    /// CustomStart runs on the first UpdateMovement call, so BasicMove's shell must already be set
    /// by then.
    /// </summary>
    bool m_started = false;

    bool m_activated = false;

    BubbleManager m_bubbleManager = null;
    bool m_pIsFloatting = false;

    void CustomStart()
    {
        // reset values
        m_speed = m_floattingSpeed;

        // calculate decay amount
        m_decAmount = m_floattingSpeed / m_bubbleLifeTime;
        Debug.Log("m_decAmount " + m_decAmount);

        // get component 
        m_floattingShellController = gameObject.GetComponent<FloattingShellController>();

        // enable component
        m_floattingShellController.enabled = true;
        Debug.Log("enabled floattinShellController");

        // The current shell needs a child named exactly "Bulle" with a BubbleManager.
        m_bubbleManager = BasicMove.instance.shell.transform.Find("Bulle").GetComponent<BubbleManager>();
    }

    void Update()
    {
        // if we are in the air
        if (m_isFloatting)
        {
            // decay velocity
             m_speed -= m_decAmount * Time.deltaTime;

            // if we stop then end the bubble
            if (m_speed <= 0)
            {
                // Resets speed so the next float starts from full m_floattingSpeed.
                m_activated = false;
                m_isFloatting = false;
                m_speed = m_floattingSpeed;
                m_bubbleManager.DeleteBubble();
            }

            m_pIsFloatting = m_isFloatting;
        }
        else
        {
            // Catches floating cleared elsewhere, such as by Disable, so the bubble is still
            // removed.
            if (m_pIsFloatting)
            {
                m_pIsFloatting = false;
                m_bubbleManager.DeleteBubble();
            }
        }
    }

    public void Disable()
    {
        m_floattingShellController.Disable();
        m_isFloatting = false;
        m_speed = m_floattingSpeed;
        // CustomStart recomputes the decay on next use because m_started is cleared too.
        m_decAmount = 0;
        m_started = false;
        m_activated = false;
        m_floattingDirection = Vector2.zero;
    }

    public void Activate(bool _activate)
    {
        m_activated = _activate;
    }

    /// <summary>
    /// The first call only initialises and leaves _moveAmount untouched; later calls overwrite it
    /// only while activated.
    /// </summary>
    public override void UpdateMovement(ref Vector2 _moveAmount)
    {
        if (m_started)
        {
            if (m_activated)
            {
                // A ceiling hit drops the vertical part and a side hit drops the horizontal part.
                // The side check runs last, so it wins when both apply.
                if (!BasicMove.instance.collisionData.upHit)
                {
                    // For example, direction (0.6, 0.8) at speed 5 moves (3, 4).
                    _moveAmount = m_isFloatting ? m_floattingDirection * m_speed : Vector2.zero;
                }
                else
                {
                    _moveAmount = m_isFloatting ? new Vector2(m_floattingDirection.x, 0) * m_speed : Vector2.zero;
                }
                if(BasicMove.instance.collisionData.right || BasicMove.instance.collisionData.left)
                {
                    _moveAmount = m_isFloatting ? new Vector2(0, m_floattingDirection.y) * m_speed : Vector2.zero;
                }
            }
        }
        else
        {
            m_started = true;
            CustomStart();
        }
    }

    /// <summary>
    /// Sets the direction for the floatting transportation
    /// </summary>
    public void SetDirection(Vector2 _direction)
    {
        m_floattingDirection = _direction;
        AnimBubble();
    }
    public void AnimBubble()
    {
        // A zero direction spawns no bubble and ends the activation, so the player moves again.
        if (m_floattingDirection.magnitude != 0f)
        {
            m_bubbleManager.SpawnBubble();
            FloatNow();
        }
        else
        {
            m_activated = false;
        }
    }

    void FloatNow()
    {
        m_isFloatting = true;
    }
}
