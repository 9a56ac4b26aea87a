using UnityEngine;
using UnityEngine.SceneManagement;

public class Cinematics : MonoBehaviour
{
    public Animator animator;
    public int slideNumber;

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


    public void ChangeSlide()
    {
        // The first key press shows slide 1; the second makes slideNumber 2 and loads build index
        // 2.
        slideNumber = slideNumber + 1;
        animator.SetInteger("slideNumber", slideNumber);
        if (slideNumber > 1)
        {
            SceneManager.LoadScene(2); // Pour l'instant: Tuto
        }
    }
}
