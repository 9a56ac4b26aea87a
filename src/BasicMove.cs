using UnityEngine;

/// <summary>
/// The player: walks, jumps and falls, moved by rays from its box edges, and lets the worn shell's
/// movement change each frame's move.
/// </summary>
public class BasicMove : MonoBehaviour
{
    public static BasicMove instance;

    /// <summary>
    /// Indexed by the worn shell's m_shellType.
    /// </summary>
    public MovementShellBase[] shellMovements;
    public float walkingSpeed;
    public float jumpSpeed;
    public float gravity;

    public Animator animator;

    /// <summary>
    /// The last shell touched or worn.
    /// </summary>
    public GameObject shell;
    public CollisionData collisionData;
    public bool grounded = false;

    /// <summary>
    /// -1 while no shell is worn, else the worn shell's m_shellType.
    /// </summary>
    public int currentShellMovement = -1;

    /// <summary>
    /// Horizontal push of a shoal's current.
    /// </summary>
    public float shoalForce = 0f;

    /// <summary>
    /// Rays start this far inside the box, so they never start inside what the box touches.
    /// </summary>
    float m_skin = 0.015f;
    float m_verticalSpeed = 0f;
    bool m_rotated = false;
    bool m_walking = false;

    BoxCollider2D m_box = null;
    SpriteRenderer m_sprite = null;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        m_box = GetComponent<BoxCollider2D>();
        m_sprite = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        float _input = Input.GetAxis("Horizontal");

        // A jump starts only from the ground.
        m_verticalSpeed -= gravity * Time.deltaTime;
        if (grounded && Input.GetButtonDown("Jump"))
        {
            m_verticalSpeed = jumpSpeed;
        }

        Vector2 _moveAmount = new Vector2(_input * walkingSpeed + shoalForce, m_verticalSpeed);
        if (currentShellMovement != -1)
        {
            shellMovements[currentShellMovement].UpdateMovement(ref _moveAmount);
        }
        // The next frame falls from what the shell left.
        m_verticalSpeed = _moveAmount.y;

        Vector2 _moved = Move(_moveAmount * Time.deltaTime);

        if (_input != 0)
        {
            m_rotated = _input < 0;
            m_sprite.flipX = m_rotated;
        }

        bool _walking = grounded && _moved.x != 0;
        if (_walking)
        {
            SoundManager.instance.FootSteps(true);
        }
        else if (m_walking)
        {
            SoundManager.instance.FootSteps(false);
        }
        m_walking = _walking;
    }

    /// <summary>
    /// True while the player faces left.
    /// </summary>
    public bool IsAnimationRotated()
    {
        return m_rotated;
    }

    /// <summary>
    /// Moves by _delta, horizontally then vertically, each cut where it meets a box; fills
    /// collisionData and grounded. Returns the move made.
    /// </summary>
    Vector2 Move(Vector2 _delta)
    {
        Vector2 _half = m_box.size * 0.5f - Vector2.one * m_skin;
        Vector2 _center = (Vector2)transform.position + m_box.offset;

        float _sideX = Mathf.Sign(_delta.x);
        collisionData.horizontalHit = Cast(_center + new Vector2(_sideX * _half.x, 0), new Vector2(_sideX, 0), Mathf.Abs(_delta.x), new Vector2(0, _half.y));
        if (collisionData.horizontalHit)
        {
            _delta.x = _sideX * (collisionData.horizontalHit.distance - m_skin);
        }
        _center.x += _delta.x;

        float _sideY = Mathf.Sign(_delta.y);
        collisionData.verticalHit = Cast(_center + new Vector2(0, _sideY * _half.y), new Vector2(0, _sideY), Mathf.Abs(_delta.y), new Vector2(_half.x, 0));
        if (collisionData.verticalHit)
        {
            // Landing or a ceiling ends the vertical speed.
            _delta.y = _sideY * (collisionData.verticalHit.distance - m_skin);
            m_verticalSpeed = 0f;
        }
        _center.y += _delta.y;
        transform.position += (Vector3)_delta;

        // What touches the box where it now is.
        collisionData.upHit = Cast(_center + new Vector2(0, _half.y), Vector2.up, m_skin, new Vector2(_half.x, 0));
        collisionData.right = Cast(_center + new Vector2(_half.x, 0), Vector2.right, m_skin, new Vector2(0, _half.y));
        collisionData.left = Cast(_center - new Vector2(_half.x, 0), new Vector2(-1, 0), m_skin, new Vector2(0, _half.y));
        RaycastHit2D _ground = Cast(_center - new Vector2(0, _half.y), new Vector2(0, -1), m_skin, new Vector2(_half.x, 0));
        grounded = _ground;
        collisionData.groundDirection = new Vector2(_ground.normal.y, -_ground.normal.x);
        return _delta;
    }

    /// <summary>
    /// The nearest hit of the rays from both ends and the middle of an edge, reaching _distance
    /// past the box.
    /// </summary>
    RaycastHit2D Cast(Vector2 _middle, Vector2 _direction, float _distance, Vector2 _spread)
    {
        RaycastHit2D _nearest = default;
        for (int i = -1; i <= 1; i++)
        {
            RaycastHit2D _hit = Physics2D.Raycast(_middle + _spread * i, _direction, _distance + m_skin);
            if (_hit && (!_nearest || _hit.distance < _nearest.distance))
            {
                _nearest = _hit;
            }
        }
        return _nearest;
    }
}
