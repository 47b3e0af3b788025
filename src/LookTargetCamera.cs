using UnityEngine;

/// <summary>
/// Keeps the camera looking at targetPosition from distance units back along its own facing,
/// following the target with a damped move.
/// </summary>
public class LookTargetCamera : MonoBehaviour
{
    public Vector3 targetPosition;
    public float distance = 15f;
    public float dampSpeed = 5f;
    /// <summary>
    /// The camera may leave the level's bounds (the KO close-up).
    /// </summary>
    public bool IsBreakLimit = false;

    /// <summary>
    /// The point the camera looked at last; null until it has looked at one.
    /// </summary>
    public Vector3? lastTargetPosition;

    public void UpdateTargetPosImmediate(Vector3 pos)
    {
        targetPosition = pos;
        LookAt(pos);
    }

    /// <summary>
    /// The camera follows only after it has first been put on a target.
    /// </summary>
    void LateUpdate()
    {
        if (lastTargetPosition.HasValue)
        {
            LookAt(Vector3.Lerp(lastTargetPosition.Value, targetPosition, Mathf.Clamp01(dampSpeed * Time.deltaTime)));
        }
    }

    private void LookAt(Vector3 pos)
    {
        transform.position = pos - transform.forward * distance;
        lastTargetPosition = pos;
    }
}
