/*
 * An aura totem that uses trapDummy as the source of its effects, and destroys itself with a
 * warning when none is set.
 */
using UnityEngine;
using KFrame;

public class WingTowerAuraTrap : SimpleAuraTotem
{
    public WingTowerTrapDummy trapDummy;

    protected override void Start()
    {
        base.Start();

        if(trapDummy == null)
        {
            Debug.LogWarning("WingTowerAuraTrap does not assigned an owner.");
            Destroy(this.gameObject);
        }

        source = trapDummy;
    }
}
