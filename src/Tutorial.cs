using UnityEngine;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
    public Animator animator;
    public Animator animatorFadeOut;
    public int slideNumber;
    private int levelToLoad;

    // Start is called before the first frame update
    void Start()
    {
        slideNumber = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Quand une touche est appuyée : Next slide
        if (Input.anyKeyDown)
        {
            ChangeSlide();
            Debug.Log(slideNumber);
        }
    }


    public void ChangeSlide ()
    {
        slideNumber = slideNumber + 1;
        animator.SetInteger("slideNumber", slideNumber);
        // The fourth key press makes slideNumber 4 and leaves the tutorial.
        if (slideNumber > 3)
        {
            FadeToLevel(3);
            animatorFadeOut.SetTrigger("FadeOut");
            // OnFadeComplete loads levelToLoad once the fade ends.
        }
    }

    public void FadeToLevel(int levelIndex)
    {
        levelToLoad = levelIndex;
        animatorFadeOut.SetTrigger("FadeOut");
    }

    public void OnFadeComplete()
    {
        SceneManager.LoadScene(levelToLoad);
    }
}
