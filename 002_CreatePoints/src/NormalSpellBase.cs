using UnityEngine;

/// <summary>
/// A spell of a unit, a component on the unit's object. Casting plays the spell's animation state
/// on the unit.
/// </summary>
public class NormalSpellBase : MonoBehaviour
{
    public string animationName = string.Empty;

    /// <summary>
    /// False when the spell has no unit or animation to play.
    /// </summary>
    public virtual bool Cast(GameUnit target = null)
    {
        Animator animator = GetComponentInChildren<Animator>();
        if (animator == null || string.IsNullOrEmpty(animationName))
        {
            return false;
        }
        animator.Play(animationName);
        return true;
    }
}
