/*
 * Kills and respawns the player through a timed chain. A trigger hit by an object with the
 * player's tag disables the player's box collider, sets the animator's entre flag, plays a death
 * sound and schedules Kill in 0.5 seconds. Kill hides the first child's sprite, moves the player
 * to m_respawnPoint and schedules Respawn one second later, which restores the sprite, collider
 * and flag. m_respawn blocks new hits until Respawn clears it. With m_isDeathByFallFollower set,
 * Update also trails the player.
 */
using UnityEngine;

public class KillAndRespawn : MonoBehaviour
{
    public Transform m_respawnPoint = null;
    public BasicMove m_playerToKill = null;
    public bool m_isDeathByFallFollower = false;

    private bool m_respawn = false;
    private Vector3 m_positionOffset = Vector3.zero;

    // Use this for initialization
    void Start () {
        // Captured once here; Update keeps this same offset from the player.
        m_positionOffset = m_playerToKill.transform.position - transform.position;
    }

    // Update is called once per frame
    void Update () {
        if (m_isDeathByFallFollower && !m_respawn)
        {
            if (m_playerToKill.grounded)
            {
                transform.position = m_playerToKill.transform.position - m_positionOffset;
            }
            else
            {
                // Off the ground only x follows, so this object keeps its height; z is forced to
                // 0.
                transform.position = new Vector3(m_playerToKill.transform.position.x - m_positionOffset.x, transform.position.y, 0);
            }
        }
    }

    void OnTriggerEnter2D (Collider2D _collider)
    {
        if (!m_respawn && _collider.gameObject.CompareTag(m_playerToKill.tag))
        {
            m_respawn = true;
            m_playerToKill.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            BasicMove.instance.animator.SetBool("entre", true);
            Invoke("Kill", 0.5f);

            // SOUND
            if (m_isDeathByFallFollower)
            {
                SoundManager.instance.DeathFall();
            }
            else
            {
                SoundManager.instance.DeathSpikes();
            }
        }
    }

    void Respawn()
    {
        BasicMove.instance.animator.SetBool("entre", false);
        m_playerToKill.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
        m_playerToKill.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        m_respawn = false;
        Debug.Log("boxcollider enabled : " + m_playerToKill.gameObject.GetComponent<BoxCollider2D>().enabled);
        SoundManager.instance.ExitShell();
    }

    void Kill()
    {
        m_playerToKill.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
        m_playerToKill.transform.rotation = m_respawnPoint.rotation;
        m_playerToKill.transform.SetPositionAndRotation(m_respawnPoint.position, m_respawnPoint.rotation);
        Invoke("Respawn", 1f);
    }
}
