/// <summary>
/// The first normal spell that is ready and not the ultimate one.
/// </summary>
public class DefaultSpellCastRule : SpellCastRuleBase
{
    private static DefaultSpellCastRule defaultRule;

    /// <summary>
    /// The shared rule for units without one of their own, made on first use.
    /// </summary>
    public static DefaultSpellCastRule GetDefault()
    {
        if (defaultRule == null)
        {
            UnityEngine.GameObject host = new UnityEngine.GameObject("DefaultSpellCastRule");
            defaultRule = host.AddComponent<DefaultSpellCastRule>();
        }
        return defaultRule;
    }

    public override int SelectAutoSpell(GameUnit unit)
    {
        for (int i = 0; i < unit.normalSpells.Count; ++i)
        {
            NormalSpellBase spell = unit.normalSpells[i];
            if (spell != null && !spell.isUltimateSpell && !spell.IsCooling())
            {
                return i;
            }
        }
        return -1;
    }
}
