/*
 * Adjusts each frame's movement for the shell ability by reading the shared BasicMove animator. It
 * scales horizontal movement, zeroes it during the "entre" and "sort" states, and on a "Use Shell"
 * press sets the "entre" bool for half a second. While the animator is in "entre", a coroutine
 * swaps the visible player sprite for a physical shell child and restores it once that state ends.
 * Flags stop the hiding coroutine and the exit sound from starting again while a previous run is
 * still active.
 */
using System.Collections;
using UnityEngine;

public class ProtectingShell : MovementShellBase
{
    public float speedModifier;
    public float inputRange;
    private float inputTimer;
    public bool insideShell = false;
    /// <summary>
    /// Prevents a second hiding coroutine from starting while one is still waiting for the "entre"
    /// state to end.
    /// </summary>
    private bool hiding = false;
    private bool canplaySound = true;

    public override void UpdateMovement(ref Vector2 _moveAmount)
    {
        //Changes the current state between inside or outside the shell
        if (BasicMove.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("entre") ||
            (BasicMove.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("entre")))
        {
            insideShell = true;
        }
        else
        {
            insideShell = false;
        }

        if (insideShell && !hiding)
        {
            StartCoroutine(HandleShellHiding());
        }

        // This scaling comes before the state checks below, so their zeroing overrides it; with
        // speedModifier 0.5, a move of 4 becomes 2.
        _moveAmount.x *= speedModifier;

        //The time between 2 inputs. will be used to not override the enter shell animation
        inputTimer += Time.deltaTime;

        if (Input.GetButtonDown("Use Shell"))
        {
            // The bool is set only when it is not already set, so repeated presses within the half
            // second start no extra reset coroutine.
            if (!BasicMove.instance.animator.GetBool("entre"))
            {
                BasicMove.instance.animator.SetBool("entre", true);

                if (!(BasicMove.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("entre")))
                {
                    SoundManager.instance.EnterShell();
                }

                StartCoroutine(ShellEnterAnimation());

            }
            inputTimer = 0f;
        }

        if (BasicMove.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("entre"))
        {
            _moveAmount.x = 0;
        }

        //Check if the current input is caused by the on going animation and remove the mouvement cause by that input
        if (BasicMove.instance.animator.GetCurrentAnimatorStateInfo(0).IsName("sort"))
        {
            if (canplaySound)
            {
                canplaySound = false;
                StartCoroutine(ShellOutSound());
            }
            _moveAmount.x = 0;
        }

    }

    IEnumerator HandleShellHiding()
    {
        hiding = true;
        yield return null;

        // Enable KinematicBody2d in child
        Transform shell = transform.GetChild(1);
        Rigidbody2D shellRbody = shell.GetComponent<Rigidbody2D>();
        shellRbody.isKinematic = false;
        shellRbody.simulated = true;

        Collider2D shellCollider = shell.GetComponent<Collider2D>();
        shellCollider.enabled = true;

        // Disable player
        SpriteRenderer spriteRendererPlayer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        spriteRendererPlayer.enabled = false;

        while (insideShell)
            yield return null;

        hiding = false;

        // Enable player
        spriteRendererPlayer.enabled = true;

        // Disable KinematicBody2d in child
        shellRbody.isKinematic = true;
        shellRbody.simulated = false;
        shellCollider.enabled = false;

        Debug.Log("Hiding just ended");
    }

    private IEnumerator ShellEnterAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        BasicMove.instance.animator.SetBool("entre", false);
    }

    private IEnumerator ShellOutSound()
    {
        SoundManager.instance.ExitShell();
        yield return new WaitForSeconds(0.5f);
        canplaySound = true;
    }
}
