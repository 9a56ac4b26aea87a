/*
 * Default hook for editing the passed movement in place; it does nothing here.
 */
using UnityEngine;

public class MovementShellBase : MonoBehaviour
{
    public virtual void UpdateMovement(ref Vector2 _moveAmount)
    {

    }
}
