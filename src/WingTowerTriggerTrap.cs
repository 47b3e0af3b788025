/*
 * A trigger totem that uses trapDummy as the source of its effects, and destroys itself with a
 * warning when none is set.
 */
using UnityEngine;
using KFrame;

public class WingTowerTriggerTrap : SimpleTriggerTotem
{
    public WingTowerTrapDummy trapDummy;

    protected override void Start()
    {
        base.Start();

        if (trapDummy == null)
        {
            Debug.LogWarning("WingTowerTriggerTrap does not assigned an owner.");
            Destroy(this.gameObject);
        }

        source = trapDummy;
    }
}
