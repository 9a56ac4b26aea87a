/*
 * Acts as a button: a "Player" or "Coquille" object entering raises the platform's activated flag
 * and the animator's "on" bool, and one leaving lowers both.
 */
using UnityEngine;

public class PlatformTrigger : MonoBehaviour
{
    public MovingPlatform parentPlatform;
    public Animator animator;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" || collision.tag == "Coquille")
        {
            // interact with button
            SoundManager.instance.Button();

            parentPlatform.activated = true;
            animator.SetBool("on", true);
        }
    }

    /// <summary>
    /// Setting the flag again on every physics step keeps the platform on while a "Coquille" object
    /// rests here, even after a leaving player has cleared it.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "Coquille")
        {
            parentPlatform.activated = true;
            animator.SetBool("on", true);
        }
    }

    /// <summary>
    /// The release clears the button's own animator, which the press set.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" || collision.tag == "Coquille")
        {
            animator.SetBool("on", false);
            parentPlatform.activated = false;
        }
    }
}
