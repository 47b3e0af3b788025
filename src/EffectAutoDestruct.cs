using UnityEngine;

/// <summary>
/// An effect that removes its object lifeTime seconds after it is shown.
/// </summary>
public class EffectAutoDestruct : MonoBehaviour
{
    public float lifeTime = 2f;

    void OnEnable()
    {
        Destroy(gameObject, lifeTime);
    }
}
