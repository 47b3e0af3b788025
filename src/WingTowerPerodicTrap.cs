/*
 * A periodic totem owned by trapDummy that destroys itself with a warning if no owner is set. Each
 * apply call runs every listed spell effect on the unit, with trapDummy as the source. Calls with
 * apply false do nothing.
 */
using UnityEngine;
using KFrame;

public class WingTowerPerodicTrap : PeriodicTotem
{
    public SpellEffectBase[] spellEffects;
    public WingTowerTrapDummy trapDummy;


    protected override void Start()
    {
        base.Start();

        if (trapDummy == null)
        {
            Debug.LogWarning("WingTowerPerodicTrap does not assigned an owner.");
            Destroy(this.gameObject);
        }

        source = trapDummy;
    }


    protected override void DoEffect(GameUnit unit, bool apply)
    {
        if (spellEffects != null)
        {
            if (apply)
            {
                foreach (SpellEffectBase sp in spellEffects)
                {
                    sp.DoEffect(unit, source);
                }
            }
        }
    }
}
