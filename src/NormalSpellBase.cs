using UnityEngine;

/// <summary>
/// A spell of a unit, a component on the unit's object. Casting plays the spell's animation state
/// on the unit and starts the cooldown.
/// </summary>
public class NormalSpellBase : SpellBase
{
    public string animationName = string.Empty;
    /// <summary>
    /// How far the spell reaches.
    /// </summary>
    public float spellRantrge = 10f;
    public float cooldown = 2f;
    /// <summary>
    /// Kiting units keep at least this far from their target; 0 for none.
    /// </summary>
    public float minRange = 0f;
    /// <summary>
    /// The hit is the caster's damage times this; with a radius it hits every enemy that close to
    /// the target (or to the caster when the target is no enemy).
    /// </summary>
    public float dmgRatio = 1f;
    public float radius = 0f;
    /// <summary>
    /// How long the cast keeps the caster busy.
    /// </summary>
    public float castTime = 0.5f;
    public bool isUltimateSpell = false;
    /// <summary>
    /// The spell's entry, as the server knows it.
    /// </summary>
    public int skillentry;
    /// <summary>
    /// Multiplies the hits this spell's area effects deal.
    /// </summary>
    public float finalDmgRatio = 1f;

    /// <summary>
    /// The spell's values that formulas (FormulaFloat) may use: "damage" and "dmgRatio".
    /// </summary>
    public System.Collections.Generic.Dictionary<string, float> formulaContext
    {
        get
        {
            System.Collections.Generic.Dictionary<string, float> context = new System.Collections.Generic.Dictionary<string, float>();
            context["damage"] = GetStandardDmgAmount();
            context["dmgRatio"] = dmgRatio;
            return context;
        }
    }

    private float cdEndTime;

    public float cdRemain
    {
        get { return Mathf.Max(0f, cdEndTime - Time.time); }
    }

    public bool IsCooling()
    {
        return Time.time < cdEndTime;
    }

    public void SetCooldown(float seconds)
    {
        cdEndTime = Time.time + seconds;
    }

    public void ClearCooldown()
    {
        cdEndTime = 0f;
    }

    private bool casting;
    private float castEndTime;

    /// <summary>
    /// The unit casting this spell: the one it was given in Init, else the one it sits on.
    /// </summary>
    public GameUnit owner
    {
        get { return caster != null ? caster : GetComponentInParent<GameUnit>(); }
    }

    /// <summary>
    /// The caster's damage times dmgRatio.
    /// </summary>
    public float GetStandardDmgAmount()
    {
        GameUnit unit = owner;
        float damage = unit != null && unit.combatData != null ? unit.combatData.damage : 0f;
        return damage * dmgRatio;
    }

    /// <summary>
    /// Plays the animation, hits (Hit), keeps the caster busy for castTime and starts the cooldown. A
    /// target that is no enemy (null, the caster) makes the spell pick the nearest enemy in range,
    /// or, with a radius, hit around the caster. False when cooling or without a caster.
    /// </summary>
    public virtual bool Cast(GameUnit target = null)
    {
        GameUnit unit = owner;
        if (IsCooling() || unit == null)
        {
            return false;
        }
        Animator animator = GetComponentInChildren<Animator>();
        if (animator != null && !string.IsNullOrEmpty(animationName))
        {
            animator.Play(animationName);
        }
        SetCooldown(cooldown);
        Hit(unit, target);

        if (castTime > 0f && !unit.isDead)
        {
            unit.isSpellProcessing = true;
            casting = true;
            castEndTime = Time.time + castTime;
        }
        return true;
    }

    /// <summary>
    /// The cast's hit, at once: target when it is an enemy, else the nearest enemy in range; with a
    /// radius, every enemy around it (or around the caster).
    /// </summary>
    protected virtual void Hit(GameUnit unit, GameUnit target)
    {
        bool onEnemy = GameUnit.IsValidEnemy(unit, target);
        if (radius > 0f)
        {
            Vector3 center = onEnemy ? target.transform.position : unit.transform.position;
            foreach (GameUnit enemy in unit.FindEnemiesInRadius(center, radius))
            {
                unit.DamageTarget(enemy, GetStandardDmgAmount());
            }
        }
        else
        {
            GameUnit hit = onEnemy ? target : unit.FindNearestEnemy(spellRantrge);
            unit.DamageTarget(hit, GetStandardDmgAmount());
        }
    }

    void Update()
    {
        if (casting && Time.time >= castEndTime)
        {
            casting = false;
            GameUnit unit = owner;
            if (unit != null)
            {
                unit.isSpellProcessing = false;
            }
        }
    }
}
