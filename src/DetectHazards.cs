/*
 * When a collider tagged Hazard enters this trigger, Die reloads the currently active scene by its
 * name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DetectHazards : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Hazard")
        {
            Die();
        }
    }
    void Die()
    {
        // Restarts the level.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
