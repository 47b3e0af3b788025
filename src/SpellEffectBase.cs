using UnityEngine;

/// <summary>
/// One effect of a spell or totem on a target, credited to its source. The base effect is a hit of
/// baseAmount plus maxHpPerc of the target's max hp; other effects override DoEffect.
/// </summary>
public class SpellEffectBase : MonoBehaviour
{
    public float baseAmount;
    public float maxHpPerc;

    public virtual void DoEffect(GameUnit target, GameUnit source)
    {
        if (target == null || source == null || !source.CanAttack(target))
        {
            return;
        }
        target.GetDamageReal(source, baseAmount + target.maxHp * maxHpPerc);
    }
}
