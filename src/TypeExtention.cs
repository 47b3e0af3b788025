using UnityEngine;

/// <summary>
/// Extension helpers for game objects and transforms.
/// </summary>
public static class TypeExtention
{
    /// <summary>
    /// Puts the object and its children on the layer; includeInactive = false skips inactive ones.
    /// </summary>
    public static void SetLayerRecursively(this GameObject go, int layer, bool includeInactive = true)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(includeInactive))
        {
            t.gameObject.layer = layer;
        }
    }

    /// <summary>
    /// Makes parent the transform's parent; clearPRS then puts it at the parent's origin with no
    /// rotation and unit scale, otherwise it keeps its place in the world.
    /// </summary>
    public static void AttachTo(this Transform transform, Transform parent, bool clearPRS = false)
    {
        transform.parent = parent;
        if (clearPRS)
        {
            transform.ClearPRS();
        }
    }

    /// <summary>
    /// The first descendant with the name, depth first, inactive ones included; null when none.
    /// </summary>
    public static Transform FindRecursively(this Transform transform, string name)
    {
        foreach (Transform child in transform)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform found = child.FindRecursively(name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// A getter that answers null once the object is destroyed.
    /// </summary>
    public static System.Func<T> MakeSafeRef<T>(this T obj) where T : Object
    {
        return () => obj != null ? obj : null;
    }

    /// <summary>
    /// Runs action seconds from now, while the behaviour lives.
    /// </summary>
    public static void ExecuteAfter(this MonoBehaviour behaviour, System.Action action, float seconds)
    {
        behaviour.StartCoroutine(ExecuteAfterRoutine(action, seconds));
    }

    private static System.Collections.IEnumerator ExecuteAfterRoutine(System.Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static void ClearPRS(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
