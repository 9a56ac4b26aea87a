/*
 * Loads the scene named m_nextScene as soon as a collider tagged Player enters this trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchScene : MonoBehaviour
{
    public string m_nextScene;

    void OnTriggerEnter2D(Collider2D _collider)
    {
        if (_collider.CompareTag("Player"))
        {
            ChangeScene();
        }
    }

    void ChangeScene()
    {
        SceneManager.LoadScene(m_nextScene);
    }
}
