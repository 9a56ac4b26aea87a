using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
    public Animator animator;

    private int levelToLoad;

    private void Awake()
    {
        // The cursor stays hidden for the session unless another script shows it.
        Cursor.visible = false;
    }

    /// <summary>
    /// Baisse le rideau si le joueur appuie sur une touche
    /// </summary>
    void Update()
    {
        // anyKey is true every frame while held, so the FadeOut trigger is set repeatedly.
        if (Input.anyKey)
        {
            FadeToLevel(1);
        }
    }

    public void FadeToLevel (int levelIndex)
    {
        levelToLoad = levelIndex;
        animator.SetTrigger("FadeOut");
    }

    /// <summary>
    /// Expected to run once the fade ends; only then is levelToLoad loaded.
    /// </summary>
    public void OnFadeComplete()
    {
        SceneManager.LoadScene(levelToLoad);
    }
}
