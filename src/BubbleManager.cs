using UnityEngine;

/// <summary>
/// Handles the bubble that is around the player
/// </summary>
public class BubbleManager : MonoBehaviour
{
    /// <summary>
    /// The target is the bubble that we will display when we float
    /// </summary>
    public Transform m_targetTransform = null;

    /// <summary>
    /// m_fracDist holds the full start-to-target distance and is added to the lerp fraction once
    /// per frame. For example, a distance of 0.25 reaches the target in four frames. Vector3.Lerp
    /// clamps past 1, so overshoot stays on the target.
    /// </summary>
    float m_fracDist = 0.0f;
    float m_coveredDist = 0.0f;
    float m_coveredScale = 0.0f;
    float m_fracScale = 0.0f;

    ///Bubble pop effect
    Transform m_particleChild = null;

    /// <summary>
    /// Update stops moving the bubble once its position is within this distance of the target.
    /// </summary>
    public float m_epsilon = 0.001f;
    public float m_spawnTime = 1.5f;

    /// <summary>
    /// Captured by SpawnBubble and restored by DeleteBubble, so the bubble returns to its pre-spawn
    /// pose.
    /// </summary>
    Vector3 m_initPosition = Vector3.zero;
    Vector3 m_initScale = Vector3.zero;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // calculate distance to check if we have to move to the location
        if (Vector3.Distance(transform.localPosition, m_targetTransform.localPosition) > m_epsilon)
        {
            // advance of the frame
            m_coveredDist += m_fracDist;
            // Scale advances by its own step, but only while the position is still farther than
            // m_epsilon from the target.
            m_coveredScale += m_fracScale;

            // move the position to where it should be
            transform.localPosition = Vector3.Lerp(m_initPosition, m_targetTransform.localPosition, m_coveredDist);
            // move the scale to where it should be
            transform.localScale = Vector3.Lerp(m_initScale, m_targetTransform.localScale, m_coveredScale);
        }
    }

    /// <summary>
    /// Enable the component and start displaying the bubble
    /// </summary>
    public void SpawnBubble()
    {
        // enable this component
        enabled = true;
        // remember the init variables
        m_initPosition = transform.localPosition;
        m_initScale = transform.localScale;
        m_coveredDist = 0.0f;
        m_coveredScale = 0.0f;

        // calculate the total distance to the target
        m_fracDist = Vector3.Distance(m_initPosition, m_targetTransform.localPosition);

        // calculate the total distance to the target
        m_fracScale = Vector3.Distance(m_initScale, m_targetTransform.localScale);

        // Sound 
        SoundManager.instance.BubblesAppear();
    }

    /// <summary>
    /// Disable the component and move it back to where it was
    /// </summary>
    public void DeleteBubble()
    {
        // disable this component
        enabled = false;
        // set the position back to the init
        transform.localPosition = m_initPosition;
        // put initial scale 
        transform.localScale = m_initScale;

        // The sibling must be named exactly "BubbleExplosion" under the same parent.
        m_particleChild = this.transform.parent.Find("BubbleExplosion");
        m_particleChild.gameObject.SetActive(true);
        m_particleChild.GetComponent<ParticleSystem>().Play();
        Debug.Log("youhouuuuuuuuu");

        // Sound 
        SoundManager.instance.BubblesDisappear();

        // Invoke still fires on a disabled component, so DeleteFx hides the particles 20 seconds
        // later.
        Invoke("DeleteFx", 20f);
    }

    void DeleteFx()
    {
        m_particleChild.gameObject.SetActive(false);
    }
}
