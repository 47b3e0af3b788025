using UnityEngine;

/// <summary>
/// The plain melee: each ship closes on the other and fires whichever spell is ready, until one of
/// them dies. The survivor's AI is switched back on and the group goes away.
/// </summary>
public class SimpleMeleeFightGroup : MeleeFightGroup
{
    void Start()
    {
        if (source != null)
        {
            source.fightGroup = this;
        }
        if (dest != null)
        {
            dest.fightGroup = this;
        }
    }

    void Update()
    {
        if (FightMgr.pause || FightMgr.IsGameOver)
        {
            return;
        }
        if (source == null || dest == null || source.isDead || dest.isDead)
        {
            End();
            return;
        }
        Fight(source, dest);
        Fight(dest, source);
    }

    private void Fight(Ship ship, Ship enemy)
    {
        if (ship.isSpellProcessing)
        {
            return;
        }
        SpellCastRuleBase rule = ship.GetComponent<SpellCastRuleBase>();
        int spellIndex = rule != null ? rule.SelectAutoSpell(ship) : -1;
        if (spellIndex < 0)
        {
            return;
        }
        if (!ship.IsTargetInSpellRange(spellIndex, enemy))
        {
            ship.RunTo(enemy.transform.position, 0.8f);
        }
        else if (ship.Cast(spellIndex, enemy))
        {
            rule.OnAutoSpellFire(ship);
        }
    }

    private void End()
    {
        Release(source);
        Release(dest);
        Destroy(gameObject);
    }

    private void Release(Ship ship)
    {
        if (ship == null)
        {
            return;
        }
        ship.fightGroup = null;
        if (!ship.isDead && ship.ai != null)
        {
            ship.ai.isEnableAI = true;
        }
    }
}
