using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero: a unit made from a WarriorCard, steered by its WarriorController. It keeps whether it
/// rides its mount, wears its weapon soul and has its wing on.
/// </summary>
public class Warrior : GameUnit
{
    public WarriorCard warriorCard;

    /// <summary>
    /// The normal spell being cast; null when none.
    /// </summary>
    public NormalSpellBase curNormalSpells;
    /// <summary>
    /// While running during a spell, the hero may still turn (timerJustFace) or move (timerJustMove).
    /// </summary>
    public CTimer timerJustFace = new CTimer();
    public CTimer timerJustMove = new CTimer();

    /// <summary>
    /// Nameplate options: the player-info button shows (a passer near the hero), the hp bar is
    /// drawn in the friendly colour, or never shown.
    /// </summary>
    public bool showPlayerInfoButton;
    public bool friendlyHpBar;
    public bool alwaysHideHpBar;

    private bool mounted = false;
    private bool mountRecalled = false;
    private bool weaponSoulEquipped = false;
    private bool wingAttached = false;

    /// <summary>
    /// The player steers this hero.
    /// </summary>
    public bool isControlled;
    /// <summary>
    /// The hero is dead but coming back.
    /// </summary>
    public bool isRevive;
    public bool passiveSpellsEnabled { get; private set; }

    /// <summary>
    /// Where a parked hero waits, out of every fight's reach.
    /// </summary>
    private static readonly Vector3 farAway = new Vector3(0f, -10000f, 0f);

    protected override void Awake()
    {
        base.Awake();
        if (_team == -1)
        {
            _team = (int)CombatUnitTeams.Self;
        }
    }

    public SpecialEffectTarget specialEffectTarget
    {
        get { return NGUITools.AddMissingComponent<SpecialEffectTarget>(gameObject); }
    }

    public void EnablePassiveSpells()
    {
        passiveSpellsEnabled = true;
    }

    /// <summary>
    /// Parks the hero out of the fight: stopped, invincible and without navigation.
    /// </summary>
    public void MoveFarAway()
    {
        Stop();
        InterruptCurrentSpell();
        invincible = true;
        if (navAgent != null)
        {
            navAgent.enabled = false;
        }
        transform.position = farAway;
    }

    /// <summary>
    /// Brings a parked hero back at pos, facing rot, into the fight.
    /// </summary>
    public void RestoreFromFarAway(Vector3 pos, Quaternion rot)
    {
        transform.position = pos;
        transform.rotation = rot;
        invincible = false;
        if (navAgent != null)
        {
            navAgent.enabled = true;
        }
    }

    public SpellFilter spellFilter
    {
        get { return GetComponent<SpellFilter>(); }
    }

    /// <summary>
    /// The controller of this hero, added on first use.
    /// </summary>
    public WarriorController GetWarriorController()
    {
        WarriorController controller = GetComponent<WarriorController>();
        if (controller == null)
        {
            controller = gameObject.AddComponent<WarriorController>();
        }
        return controller;
    }

    /// <summary>
    /// The warriors in the scene made from cards of the given entry.
    /// </summary>
    public static List<Warrior> FindWarriors(int entry)
    {
        List<Warrior> result = new List<Warrior>();
        foreach (Warrior warrior in FindObjectsOfType<Warrior>())
        {
            if (warrior.warriorCard != null && warrior.warriorCard.entry == entry)
            {
                result.Add(warrior);
            }
        }
        return result;
    }

    /// <summary>
    /// Calls the mount: it comes to the hero, who rides it on arrival, or at once with immediately.
    /// </summary>
    public void MountImmediately(bool immediately = true)
    {
        mountRecalled = true;
        mounted = immediately;
    }

    public void RecallMount()
    {
        mountRecalled = true;
    }

    public void Unmount()
    {
        mounted = false;
    }

    public void DismissMount()
    {
        mounted = false;
        mountRecalled = false;
    }

    public void EquipWeaponSoul()
    {
        weaponSoulEquipped = true;
    }

    public void UnequipWeaponSoul()
    {
        weaponSoulEquipped = false;
    }

    public void AttachWing()
    {
        wingAttached = true;
    }
}
