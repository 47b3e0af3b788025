/*
 * Moving mechanism unit. Play turns damage on, and after 0.5 seconds it initialises the appear
 * spell and paths toward targetPoint. It casts the spell once, either as soon as an enemy is
 * within 1 unit or on arriving within 0.8 units, then waits deaddelay before destroying itself.
 * Dying stops all coroutines and casts the spell.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 会移动的战斗单位（例如：滚石机关）
/// </summary>
public class MachineOperatedUnitRoller : MachineOperatedUnit 
{
    public override void Play()
    {
        // Start sets invincible before calling Play, so this override turns damage back on. Base
        // Play is not called, so the avatar is never raised.
        invincible = false;

        StartCoroutine(PlayCoroutine());
    }

    IEnumerator PlayCoroutine()
    {
        yield return StartCoroutine(SkillCastForRoller());
        yield return StartCoroutine(DelayDestroy());
    }

    IEnumerator SkillCastForRoller()
    {
        yield return new WaitForSeconds(0.5f);

        if (SpellCastOnApper != null)
        {
            SpellCastOnApper.Init(this);

            if (targetPoint != null)
            {
            	RunTo(targetPoint.position, 0.8f);
            }
            //寻路终点
            while (targetPoint != null && (transform.position - targetPoint.position).magnitude > 0.8f)
            {
                // While paused, the unit is stopped every frame, and RunTo is issued again once
                // the pause ends.
                while (FightMgr.pause)
                {
                    Stop();
                    yield return null;
                }

                if (targetPoint != null)
                {
                    RunTo(targetPoint.position, 0.8f);
                }
                
                //检测范围内敌人(这个区域大一点，考虑到近身问题）
                GameUnit[] vecTarget = this.FindEnemiesInRadius(this.transform.position, 1.0f);
                if (vecTarget.Length > 0)
                {
                    //立刻施放技能
                    if (SpellCastOnApper != null)
                    {
                        SpellCastOnApper.Cast(this);
                    }
                    // Leaving here skips the arrival cast below, so the spell fires only once per
                    // roll.
                    yield break;
                } 
                yield return null;
            }

            if (SpellCastOnApper != null)
            {
                SpellCastOnApper.Cast(this);//到达终点施放技能
            }
        }
    }

    protected override void OnDead()
    {
        // Stops the roll and the pending destroy before casting; base OnDead is not called.
        StopAllCoroutines();
        if (SpellCastOnApper != null)
        {
            SpellCastOnApper.Cast(this);//死亡施放技能
        }
    }
}
