/*
 * Starts its actions when a unit's health ratio falls to lessPercent. Start picks one coroutine by
 * targetType. One mode tracks the active warrior, one a creature chosen by entry id, and one any
 * visible creature found after a delay. Each coroutine polls once per frame and disables the
 * component after firing. Because lessPercent is compared with hp over maxHp, a value of 0.3 fires
 * at or below 30 percent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Trigger4 : SceneTriggerBase
{
    public Trigger4.TargetUnitType targetType;

    public float lessPercent;

    public int targetUnitEntry;

    public override void Start()
    {
        if (this.isPassNoTrigger && base.IsStagePassed())
        {
            return;
        }
        base.Start();
        if (this.targetType == Trigger4.TargetUnitType.ActiveWarrior)
        {
            base.StartCoroutine(this.StartCheckWarrior());
        }
        else if (this.targetType == Trigger4.TargetUnitType.Creature)
        {
            base.StartCoroutine(this.StartCheckCreature());
        }
        else if (this.targetType == Trigger4.TargetUnitType.OneOfCreatures)
        {
            base.StartCoroutine(this.StartCheckOneOfCreatures());
        }
    }

    private IEnumerator StartCheckOneOfCreatures()
    {
        // After a 2 second wait, the coroutine rescans the scene each frame until it finds at
        // least one creature that is neither in the preloader nor invisible. That first non-empty
        // set is kept for the rest of the check.
        yield return new WaitForSeconds(2f);
        List<Creature> listCreature = new List<Creature>();
        do
        {
            foreach (Creature c in UnityEngine.Object.FindObjectsOfType(typeof(Creature)))
            {
                if (!c.isInPreLoader)
                {
                    if (!c.invisible)
                    {
                        listCreature.Add(c);
                    }
                }
            }
            yield return null;
        }
        while (listCreature.Count <= 0);
        for (; ; )
        {
            yield return null;
            // The first creature found at or below the threshold starts the trigger. The enabled
            // flag then ends both the inner loop and the outer polling loop.
            for (int i = 0; i < listCreature.Count; i++)
            {
                if (listCreature[i].hp / listCreature[i].maxHp <= this.lessPercent)
                {
                    base.StartTrigger();
                    base.enabled = false;
                    break;
                }
            }
            if (!base.enabled)
            {
                break;
            }
        }
        yield break;
    }

    private IEnumerator StartCheckCreature()
    {
        Creature creature = null;
        do
        {
            // The scene is rescanned every frame until a creature outside the preloader has an
            // entry equal to targetUnitEntry. The first such creature is then watched.
            foreach (Creature c in UnityEngine.Object.FindObjectsOfType(typeof(Creature)))
            {
                if (!c.isInPreLoader)
                {
                    if (c.creatureEntry == this.targetUnitEntry)
                    {
                        creature = c;
                        break;
                    }
                }
            }
            yield return null;
        }
        while (creature == null);
        for (; ; )
        {
            yield return null;
            if (creature.hp / creature.maxHp <= this.lessPercent)
            {
                base.StartTrigger();
                base.enabled = false;
                break;
            }
        }
        yield break;
    }

    private IEnumerator StartCheckWarrior()
    {
        // Only Stage and GuideStage levels watch the warrior; any other level type ends the
        // coroutine at once and never fires.
        if (this.levelType == LevelTypes.Stage)
        {
            for (; ; )
            {
                yield return null;
                // Frames with no active warrior are skipped, not treated as a failure.
                if (FightMgr.Instance.activeWarrior == null)
                {
                    continue;
                }
                if (FightMgr.Instance.activeWarrior.hp / FightMgr.Instance.activeWarrior.maxHp <= this.lessPercent)
                {
                    break;
                }
            }
            base.StartTrigger();
            base.enabled = false;
        }
        else if (this.levelType == LevelTypes.GuideStage)
        {
            for (; ; )
            {
                yield return null;
                if (FightMgr.Instance.activeWarrior == null)
                {
                    continue;
                }
                if (FightMgr.Instance.activeWarrior.hp / FightMgr.Instance.activeWarrior.maxHp <= this.lessPercent)
                {
                    break;
                }
            }
            base.StartTrigger();
            base.enabled = false;
        }
        yield break;
    }

    /// <summary>
    /// Selects which unit, or group of units, Trigger4 watches.
    /// </summary>
    public enum TargetUnitType
    {
        Creature,
        ActiveWarrior,
        OneOfCreatures
    }
}
