using UnityEngine;

/// <summary>
/// A trigger sphere of range around a unit, on the unit's avatar node.
/// </summary>
public class UnitTrigger : MonoBehaviour
{
    public float range = 1f;
    public GameUnit unit;

    public void CreateTrigger()
    {
        SphereCollider sphere = gameObject.AddMissingComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = range;
    }
}
