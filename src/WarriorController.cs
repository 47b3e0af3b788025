using UnityEngine;

/// <summary>
/// Steers its warrior from the joystick and from walk orders.
/// </summary>
public class WarriorController : MonoBehaviour
{
    private Warrior warrior;

    /// <summary>
    /// Auto play stops while paused.
    /// </summary>
    public bool pause;
    /// <summary>
    /// The unit the warrior attacks; companions take over the active warrior's.
    /// </summary>
    public GameUnit target;

    private SpellCastRuleBase spellCastRule;
    private NormalSpellBase pendingSpell;
    private Vector3? destPoint;

    /// <summary>
    /// The rule that picks auto spells: the warrior's own, else the shared default.
    /// </summary>
    public SpellCastRuleBase GetSpellCastRule
    {
        get
        {
            if (spellCastRule == null)
            {
                spellCastRule = GetComponent<SpellCastRuleBase>();
            }
            return spellCastRule != null ? spellCastRule : DefaultSpellCastRule.GetDefault();
        }
    }

    /// <summary>
    /// Puts a rule of type T in place of the warrior's own.
    /// </summary>
    public T ReplaceSpellCastRule<T>() where T : SpellCastRuleBase
    {
        foreach (SpellCastRuleBase rule in GetComponents<SpellCastRuleBase>())
        {
            Destroy(rule);
        }
        T newRule = gameObject.AddComponent<T>();
        spellCastRule = newRule;
        return newRule;
    }

    /// <summary>
    /// Casts spell at the target once the warrior is free.
    /// </summary>
    public void SetSpell(NormalSpellBase spell)
    {
        pendingSpell = spell;
    }

    /// <summary>
    /// The warrior heads for pos and fights what it finds there: at its destination, or with an
    /// enemy in range of a spell, it casts at the nearest enemy.
    /// </summary>
    public void SetDestPoint(Vector3 pos, bool force = false)
    {
        destPoint = pos;
    }

    void Update()
    {
        if (pause || Unit == null || Unit.isDead || FightMgr.pause || Unit.isSpellProcessing)
        {
            return;
        }
        if (pendingSpell != null)
        {
            NormalSpellBase spell = pendingSpell;
            pendingSpell = null;
            spell.Cast(target);
            return;
        }
        if (destPoint == null)
        {
            return;
        }
        int spellIndex = GetSpellCastRule.SelectAutoSpell(Unit);
        GameUnit enemy = Unit.Spell(spellIndex) == null ? null : Unit.FindNearestEnemy(Unit.Spell(spellIndex).spellRantrge);
        if (enemy != null)
        {
            Unit.Stop();
            if (Unit.Cast(spellIndex, enemy))
            {
                GetSpellCastRule.OnAutoSpellFire(Unit);
            }
        }
        else if (!Unit.CheckPosition(destPoint.Value))
        {
            Unit.RunTo(destPoint.Value);
        }
    }

    private Warrior Unit
    {
        get
        {
            if (warrior == null)
            {
                warrior = GetComponent<Warrior>();
            }
            return warrior;
        }
    }

    /// <summary>
    /// Runs along the stick: dir is the offset from the warrior to run to.
    /// </summary>
    public void RunAtDirByJoystick(Vector3 dir)
    {
        if (Unit != null)
        {
            Unit.RunTo(transform.position + dir, 0.1f);
        }
    }

    /// <summary>
    /// Moves by dir without changing what the warrior is doing (used while a spell is cast).
    /// </summary>
    public void MoveTo(Vector3 dir)
    {
        if (Unit != null)
        {
            Unit.RunTo(transform.position + dir, 0.1f);
        }
    }

    /// <summary>
    /// Turns at once to face along dir on the ground.
    /// </summary>
    public void FaceTo(Vector3 dir)
    {
        Vector3 flat = new Vector3(dir.x, 0f, dir.z);
        if (flat.sqrMagnitude > 0f)
        {
            transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public void StopRun()
    {
        if (Unit != null)
        {
            Unit.Stop();
        }
    }
}
