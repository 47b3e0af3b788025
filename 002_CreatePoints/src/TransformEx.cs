using UnityEngine;

/// <summary>
/// Transform helpers called by class name.
/// </summary>
public static class TransformEx
{
    public static void AttachTo(Transform transform, Transform parent, bool clearPRS = false)
    {
        TypeExtention.AttachTo(transform, parent, clearPRS);
    }
}
