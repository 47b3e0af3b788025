using UnityEngine;

/// <summary>
/// Marks an object for a post-process effect (the highlight); after lifetime seconds the effect ends,
/// a lifetime of -1 keeps it until changed.
/// </summary>
public class PPEffectTarget : MonoBehaviour
{
    public enum EffectTypes
    {
        None,
        Highlight,
    }

    public EffectTypes effectType = EffectTypes.None;
    public float lifetime = -1f;

    void Update()
    {
        if (lifetime < 0f)
        {
            return;
        }
        lifetime -= Time.deltaTime;
        if (lifetime <= 0f)
        {
            lifetime = -1f;
            effectType = EffectTypes.None;
        }
    }
}
