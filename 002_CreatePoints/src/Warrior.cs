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

    private bool mounted = false;
    private bool mountRecalled = false;
    private bool weaponSoulEquipped = false;
    private bool wingAttached = false;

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
