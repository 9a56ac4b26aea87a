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
    /// Only the shell re-asserts activation every frame, keeping a button held by a resting shell
    /// on after a player leaves.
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
    /// The press sets the trigger's own animator while release clears the platform's animator, so
    /// the two flags can differ.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" || collision.tag == "Coquille")
        {
            parentPlatform.animator.SetBool("on", false);
            parentPlatform.activated = false;
        }
    }
}
