using UnityEngine;

/// <summary>
/// A ship's spell rule: the ship fires its normal spells in turn, taking the next one after the
/// last fired that is not cooling.
/// </summary>
public class ShipBasicSpellRule : SpellCastRuleBase
{
    /// <summary>
    /// The ship whose spells are picked; set by the ship loader.
    /// </summary>
    public GameUnit caster;

    private int lastFired = -1;

    public NormalSpellBase[] normalSpells
    {
        get { return caster != null ? caster.normalSpells.ToArray() : new NormalSpellBase[0]; }
    }

    /// <summary>
    /// Picks from the caster's spells whatever unit is passed.
    /// </summary>
    public override int SelectAutoSpell(GameUnit unit)
    {
        GameUnit ship = caster != null ? caster : unit;
        if (ship == null)
        {
            return -1;
        }
        int count = ship.normalSpells.Count;
        for (int n = 1; n <= count; ++n)
        {
            int i = (lastFired + n) % count;
            if (ship.normalSpells[i] != null && !ship.normalSpells[i].IsCooling())
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A spell just cast is cooling, so the first one cooling after the last fired is the one.
    /// </summary>
    public override void OnAutoSpellFire(GameUnit unit)
    {
        GameUnit ship = caster != null ? caster : unit;
        if (ship == null)
        {
            return;
        }
        int count = ship.normalSpells.Count;
        for (int n = 1; n <= count; ++n)
        {
            int i = (lastFired + n) % count;
            if (ship.normalSpells[i] != null && ship.normalSpells[i].IsCooling())
            {
                lastFired = i;
                return;
            }
        }
    }
}
