using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target = null;
    public float xOffset = 0f;
    public float yOffset = 0f;

    public float zOffset = -10f;
    public float smoothFactor = 0.05f;
    Vector3 smoothPosition;
    void Update()
    {
        // X settles at target.x + xOffset, but y settles at target.y + yOffset / smoothFactor,
        // because yOffset is re-added each frame. For example, 0.5 / 0.05 = 10.
        smoothPosition = Vector3.Lerp(transform.position, target.position + new Vector3(xOffset, 0), smoothFactor);
        transform.position = new Vector3(smoothPosition.x, smoothPosition.y + yOffset, zOffset);
    }
}
