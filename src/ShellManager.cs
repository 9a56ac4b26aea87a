using UnityEngine;

/// <summary>
/// Every shell instance polls the same buttons each frame. Leaving acts only on the picked shell;
/// picking needs no worn shell and the player in range.
/// </summary>
public class ShellManager : MonoBehaviour
{
    /// Desc: Handles the current frame on the Shell and the equipment of the shell

    /// <summary>
    /// Button names
    /// 
    /// "Use Shell"
    /// "Leave Shell"
    /// 
    /// </summary>

    /// <summary>
    /// Shell offsets where the shell will be
    /// </summary>
    public Vector2 m_shellOffset = Vector2.zero;

    /// <summary>
    /// Ammount of move that we want to set
    /// If it's equal to value in movementShellController.MovementType then it will use it's independ movement
    /// </summary>
    public int m_shellType = 0;

    /// <summary>
    /// When true, dropping this shell also disables FloattingMovement on the player.
    /// </summary>
    public bool m_isBubbleShell = false;

    bool m_foundPlayer = false;
    bool m_picked = false;

    /// <summary>
    /// This is the last facing applied, so the offset is redone only when facing changes.
    /// </summary>
    bool m_pRotated = false;

    Rigidbody2D m_body = null;
    Collider2D m_collider = null;
    SpriteRenderer m_renderer = null;
    BasicMove m_playerMove = null;
    // Use this for initialization
    void Start()
    {
        m_playerMove = BasicMove.instance;
        m_body = GetComponent<Rigidbody2D>();
        m_collider = GetComponent<Collider2D>();
        m_renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        ManageAbilities();

        OrientateSelf();
    }

    void ManageAbilities()
    {
        // Leave takes priority; a frame with both buttons pressed never picks up.
        if (Input.GetButtonDown("Leave Shell"))
        {
            if (m_picked)
            {
                RemoveSelf();
            }
        }
        else
        {
            if (Input.GetButtonDown("Use Shell") )
            {
                // -1 means the player wears no shell.
                if (m_playerMove.currentShellMovement == -1)
                {
                    if (m_foundPlayer)
                    {
                        if (!m_picked)
                        {
                            // Set now so further presses during the 0.2 s delay schedule no second
                            // attach.
                            m_picked = true;
                            Invoke("AttachSelf", 0.2f);
                        }
                    }
                }
            }
        }
    }

    void OrientateSelf()
    {
        if (m_picked)
        {
            bool _rotated = m_playerMove.IsAnimationRotated();
            if (_rotated != m_pRotated)
            {
                if (_rotated)
                {
                    // Mirrors the horizontal offset when the player faces the other way.
                    transform.localPosition = new Vector2(-m_shellOffset.x, m_shellOffset.y);
                    m_renderer.flipX = true;
                }
                else
                {
                    transform.localPosition = m_shellOffset;
                    m_renderer.flipX = false;
                }
                m_pRotated = m_playerMove.IsAnimationRotated();
            }
            
        }
    }

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.CompareTag("Player"))
        {
            Debug.Log("hey basimoved updated !!!!");
            // The player's shell reference becomes the last shell touched, even if it is never
            // picked; AttachSelf sets it to the worn shell.
            m_playerMove.shell = gameObject;
            m_foundPlayer = true;
        }
    }

    void OnTriggerExit2D(Collider2D _collider)
    {
        // Only the player leaving clears the flag.
        if (_collider.CompareTag("Player"))
        {
            m_foundPlayer = false;
        }
    }

    void RemoveSelf()
    {
        // Detaches the shell and restores its physics so it falls on its own.
        transform.SetParent(null);
        Debug.Log("player left me !");
        m_playerMove.currentShellMovement = -1;
        m_collider.enabled = true;
        m_body.isKinematic = false;
        m_body.simulated = true;
        m_picked = false;

        if (m_isBubbleShell)
        {
            m_playerMove.GetComponent<FloattingMovement>().Disable();
        }

        m_foundPlayer = false;

        // SOUND
        SoundManager.instance.DroppingShell();
    }

    void AttachSelf()
    {
        // Another shell in range was attached first by the same press.
        if (m_playerMove.currentShellMovement != -1)
        {
            m_picked = false;
            return;
        }
        // Marks the player as wearing this shell type; RemoveSelf restores -1.
        m_playerMove.currentShellMovement = m_shellType;
        // The worn shell, where FloattingMovement finds "Bulle".
        m_playerMove.shell = gameObject;
        transform.SetParent(m_playerMove.transform);
        m_renderer.flipX = m_playerMove.IsAnimationRotated();

        if (m_renderer.flipX)
        {
            transform.localPosition = new Vector2(-m_shellOffset.x, m_shellOffset.y);
        }
        else
        {
            transform.localPosition = m_shellOffset;
        }
        // Resets rotation so the shell sits upright relative to the player.
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        // While carried, collisions and simulation are off, so it moves only with its parent.
        m_collider.enabled = false;
        m_body.isKinematic = true;
        m_body.simulated = false;
        enabled = true;

        m_picked = true;

        // SOUND
        SoundManager.instance.WearShell();
    }
}
