/*
 * Creature that cannot rotate, keeps its health bar visible, moves at 1.8 and uses avoidance
 * priority 40, which outranks Unity's default of 50; knockback and hit-back have no effect on it.
 */
using UnityEngine;
using Phantom;

public class GoldStageCreature : Creature
{
    protected override void Start()
    {
        base.Start();

        this.canRotate = false;
        this.navAgent.avoidancePriority = 40;

        this.alwaysHideHpBar = false;

        this.SetMoveSpeed(1.8f);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 初始化友军Boss
    /// </summary>
    /// <param name="combatPropId"></param>
    /// <param name="initHp"></param>
    /// <param name="level"></param>
    /// <param name="iconPath"></param>
    public void InitFriendBoss(int combatPropId, float initHp, int level, string iconPath)
    {
        // The id must be stored before the reset reads it, and hp is set afterwards so the reset
        // cannot overwrite initHp.
        this.combatPropId = combatPropId;
        ResetCombatProperties();

        this.hp = initHp;
        
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }
}
