using UnityEngine;

/// <summary>
/// Picks the spell a unit on auto casts next.
/// </summary>
public class SpellCastRuleBase : MonoBehaviour
{
    /// <summary>
    /// The index of the spell to cast; -1 for none.
    /// </summary>
    public virtual int SelectAutoSpell(GameUnit unit)
    {
        return -1;
    }

    public virtual void OnAutoSpellFire(GameUnit unit)
    {
    }
}
