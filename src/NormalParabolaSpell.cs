using System.Collections;
using UnityEngine;

/// <summary>
/// A cannon shot: the shell flies to the target at shellSpeed and hits for the caster's damage
/// times damageRatio. The caster is busy casting for castTime.
/// </summary>
public class NormalParabolaSpell : NormalSpellBase
{
    public float shellSpeed = 30f;
    public float castTime = 0.3f;
    public float damageRatio = 1f;

    public bool IsTargetInRange(GameUnit target)
    {
        if (target == null || target.isDead)
        {
            return false;
        }
        return (target.transform.position - transform.position).magnitude <= spellRantrge;
    }

    /// <summary>
    /// Without a target the shot goes at the nearest enemy in range; false when there is none.
    /// </summary>
    public override bool Cast(GameUnit target = null)
    {
        if (caster == null)
        {
            return false;
        }
        if (target == null)
        {
            target = caster.FindNearestEnemy(spellRantrge);
        }
        return target != null && base.Cast(target);
    }

    /// <summary>
    /// The cast's one hit comes when the shell lands.
    /// </summary>
    protected override void Hit(GameUnit unit, GameUnit target)
    {
        StartCoroutine(Fire(target));
    }

    IEnumerator Fire(GameUnit target)
    {
        caster.isSpellProcessing = true;
        float flightTime = (target.transform.position - transform.position).magnitude / shellSpeed;
        yield return new WaitForSeconds(castTime);
        caster.isSpellProcessing = false;
        yield return new WaitForSeconds(flightTime);
        if (target != null && caster != null && caster.combatData != null)
        {
            target.GetDamageReal(caster, caster.combatData.damage * damageRatio);
        }
    }
}
