using UnityEngine;

/// <summary>
/// Keeps the camera distance units back along its own facing from the target it is given.
/// </summary>
public class FollowTargetCamera : MonoBehaviour
{
    public float distance = 30f;

    public void UpdateTargetPosImmediate(Vector3 pos)
    {
        transform.position = pos - transform.forward * distance;
    }
}
