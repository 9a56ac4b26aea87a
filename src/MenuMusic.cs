using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuMusic : MonoBehaviour
{
    void Awake()
    {
        // Keeps the menu music alive through the story and tutorial scenes.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Matches the active scene name exactly; once "Game" is active, the music object is
        // destroyed.
        if(SceneManager.GetActiveScene().name == "Game") // S'il faut détruire d'autres objets avec DontDestroyOnLoad, faire appel à un script
                                                         // externe pour les détruire récursivement
        {
            Destroy(gameObject);
        }
    }
}
