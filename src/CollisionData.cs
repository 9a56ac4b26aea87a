/*
 * Bundles five 2D raycast hits and a ground direction vector into one serializable value.
 */
using UnityEngine;


#region Data
[System.Serializable]
public struct CollisionData
{
    public RaycastHit2D horizontalHit;
    public RaycastHit2D verticalHit;
    public RaycastHit2D upHit;
    public RaycastHit2D right;
    public RaycastHit2D left;
    public Vector2 groundDirection;
}
#endregion
