/*
 * Stationary GameUnit made from a mechanism. Start makes it invincible, hides its HP bar, turns an
 * unset team into 2, and calls Play. Play moves the avatar 1000 units up, waits 0.5 seconds and
 * for any fight pause to end, casts SpellCastOnApper, and lowers the avatar 0.1 seconds later.
 * After deaddelay seconds it destroys the object unless the unit is already dead. Combat stats
 * come from a CreatureCombatPropTemplate, or from defaults with float.MaxValue HP when that lookup
 * fails. Turning, knockback, hurt display and the HUD are suppressed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Phantom;
using ProtoBuf;

/// <summary>
/// 不可移动的战斗单位（即机关幻化为战斗单位）
/// </summary>
public class MachineOperatedUnit : GameUnit
{
    public int combatPropId;
    public Action onDestroy;
    public NormalSpellBase SpellCastOnApper;
    /// <summary>
    /// When true, the appear spell is cast even while FightMgr.pause is set.
    /// </summary>
    public bool ignorePause = false;
    [HideInInspector]
    public Transform targetPoint;
    [HideInInspector]
    public float deaddelay = 2.0f;
    [NonSerialized, HideInInspector]
    public int creatureEntry = -1;
    [HideInInspector]
    public CreatureTemplate templateData;

    /// <summary>
    /// 机关所属方
    /// </summary>
    public override int team
    {
        get
        {
            return _team;
        }
        set
        {
            _team = value;
            //机关（可相见）血条是否是绿色，目前是绿色
            friendlyHpBar = value == 2;
        }
    }

    public bool destroyed
    {
        get
        {
            return isDead;
        }
    }

    public override bool isMirrored
    {
        get
        {
            return false;
        }
    }

    protected override void Start()
    {
        base.Start();

        // Priority 0 is the highest Unity avoidance priority. With avoidance off, this unit steers
        // around nothing, and other agents yield to it.
        navAgent.avoidancePriority = 0;
        navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        autoHideHpBar = true;
        alwaysHideHpBar = true;
        invincible = true;
        // A team of -1 counts as unset and becomes 2, which also turns the HP bar friendly through
        // the team setter.
        if(team == -1)
        {
            team = 2;
        }
        Play();
    }

    public override int job
    {
        get
        {
            if (templateData != null)
            {
                return templateData.job;
            }
            return 0;
        }
    }

    public virtual void Play()
    {
        // Moves the avatar up by 1000; SkillCastForDropStone lowers it by the same amount after
        // the cast, so the two offsets must match.
        this.avatarNode.localPosition = new Vector3(0, avatarNode.localPosition.y + 1000, 0);

        StartCoroutine(PlayCoroutine());
    }

    

    IEnumerator PlayCoroutine()
    {
        // The appear sequence runs to completion before the destroy delay starts.
        yield return StartCoroutine(SkillCastForDropStone());
        yield return StartCoroutine(DelayDestroy());
    }

    IEnumerator SkillCastForDropStone()
    {        
        yield return new WaitForSeconds(0.5f);

        // Waits frame by frame while the fight is paused, unless ignorePause is set.
        while(ignorePause == false && FightMgr.pause)
        {
            yield return null;
        }

        if (SpellCastOnApper != null)
        {
            SpellCastOnApper.Cast(this);
        }
        yield return new WaitForSeconds(0.1f);
        this.avatarNode.localPosition = new Vector3(0, avatarNode.localPosition.y - 1000, 0);
    }

    public IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(deaddelay);
        // If the unit died during the delay, nothing is destroyed here.
        if (isDead) yield break;

        DestroyObject(gameObject);
    }

    public void ResetBuildingCombatProperties(int combatPropId)
    {
        this.combatPropId = combatPropId;
        ResetCombatProperties();
    }

    protected override void ResetCombatProperties()
    {
        CreatureCombatPropTemplate cpt = null;
        // A failing lookup is logged as a warning and leaves cpt null, so the default branch runs.
        try
        {
            cpt = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
        if (cpt != null)
        {
            GameUnitCombatData gucd = new GameUnitCombatData();
            gucd.hp = cpt.maxHp;
            gucd.maxHp = cpt.maxHp;
            gucd.damage = cpt.damage;
            gucd.armor = cpt.armor;
            gucd.crit = cpt.crit;
            gucd.dodge = cpt.dodge;
            gucd.critDmgRatio = cpt.critDmgRatio;
            gucd.StormDefence = cpt.StormDefence;
            gucd.StrategyDefence = cpt.StrategyDefence;
            gucd.NaturalDefence = cpt.NaturalDefence;
            gucd.CareerDefDec = cpt.CareerDefDec;
            BindCombatData(gucd);
        }
        else
        {
            // Default data gets maxHp and hp of float.MaxValue. If GetDefault returns null, null
            // is bound.
            GameUnitCombatData gucd = GameUnitCombatData.GetDefault();
            if (gucd != null)
            {
                gucd.maxHp = float.MaxValue;
                gucd.hp = gucd.maxHp;
            }
            BindCombatData(gucd);
        }
    }

    protected override void CreateHud()
    {
        //不需要头顶信息
    }


    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }

    public override void PlayHurt(int hurtEffectId)//重写方法，机关头顶不飘装备伤害的数量
    {
        
    }

    public override void FaceTo(Vector3 targetPos) { }

    public override void FaceToImmediate(Vector3 targetPos) { }

    public override bool IsBuilding
    {
        get
        {
            return templateData.rank == 4;
        }
    }

    public override bool IsInvincibleType
    {
        get
        {
            return templateData.rank == 3;
        }
    }

    [ContextMenu("PlaySkill")]
    public void PlaySkill()
    {
        if (SpellCastOnApper != null)
        {
            // Interrupts any spell in progress first, so the context menu can replay the appear
            // spell on demand.
            InterruptCurrentSpell();
            SpellCastOnApper.Cast(this);
        }
    }
}
