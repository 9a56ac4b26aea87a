/*
 * Starts a floating move when the "Use Shell" button is first held while grounded, shows an aim
 * object while it stays held, and on release passes that object's direction to FloattingMovement
 * and then destroys it. The held flag links frames, so activation runs once per press. Disable
 * clears the flag and the aim object.
 */
using UnityEngine;

public class FloattingShellController : MonoBehaviour
{
    public GameObject m_drawingAimPrefab;
    private bool m_isBeingHeldDown = false;

    private GameObject m_drawer;
    private FloattingMovement m_floattingMovement;


    void Start()
    {
        m_floattingMovement = gameObject.GetComponent<FloattingMovement>();
    }

    /// <summary>
    /// Clearing the held flag here means a later release skips the branch that reads the destroyed
    /// aim object.
    /// </summary>
    public void Disable()
    {
        m_isBeingHeldDown = false;

        if (m_drawer)
            Destroy(m_drawer);

        this.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetButton("Use Shell"))
        {
            if(!m_isBeingHeldDown)
            {
                if (!GetComponent<BasicMove>().grounded)
                    return;

                Debug.Log("Ability on !!!");
                m_floattingMovement.Activate(true);
                m_isBeingHeldDown = true;
                m_drawer = Instantiate(m_drawingAimPrefab, transform.position, Quaternion.identity);
            }
        }
        else
        {
            if(m_isBeingHeldDown)
            {
                m_isBeingHeldDown = false;
                m_floattingMovement.SetDirection(m_drawer.GetComponent<DrawingAimDirection>().GetDirection());
                Destroy(m_drawer);
            }    
        }
    }
}
