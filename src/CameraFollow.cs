/*
 * Each frame moves the camera smoothFactor of the remaining gap toward the target plus its x and y
 * offsets, then pins z to zOffset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target = null;
    public float xOffset = 0f;
    public float yOffset = 0f;

    public float zOffset = -10f;
    /// <summary>
    /// A value of 0.05 closes 5% of the remaining gap each frame.
    /// </summary>
    public float smoothFactor = 0.05f;
    Vector3 smoothPosition;
    void Update()
    {
        // Settles at the target plus its offsets.
        smoothPosition = Vector3.Lerp(transform.position, target.position + new Vector3(xOffset, yOffset), smoothFactor);
        transform.position = new Vector3(smoothPosition.x, smoothPosition.y, zOffset);
    }
}
