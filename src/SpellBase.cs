using UnityEngine;

/// <summary>
/// A spell component of a unit; Init binds it to the unit that casts it.
/// </summary>
public class SpellBase : MonoBehaviour
{
    public GameUnit caster { get; private set; }

    public virtual void Init(GameUnit unit)
    {
        caster = unit;
    }
}
