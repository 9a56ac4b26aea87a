/*
 * Loads the scene at build index 4 when a Player-tagged collider enters.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class end : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            SceneManager.LoadScene(4);
        }
    }
}
