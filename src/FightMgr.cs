using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fight registry: the self team's warriors and the one the player steers. A level's fight
/// makes one; Instance is null outside a fight.
/// </summary>
public class FightMgr
{
    public static FightMgr Instance { get; set; }

    /// <summary>
    /// The fight is paused: units stop acting and input is ignored.
    /// </summary>
    public static bool pause = false;
    public static bool canUseBattlePet = false;
    /// <summary>
    /// The hero fights on his own (auto play).
    /// </summary>
    public static bool autoObjectiveWorking = false;
    public static bool IsGameOver = false;
    public static PET_BATTLE_OP petBattleOp = PET_BATTLE_OP.FIGHT;

    public List<FightPlayer> listSelfTeam = new List<FightPlayer>();
    public List<FightPlayer> listEnemyTeam = new List<FightPlayer>();
    public List<Warrior> listEnemyWarriorTeam = new List<Warrior>();
    public List<NormalSpellBase> ultimateSpells = new List<NormalSpellBase>();
    /// <summary>
    /// The effect that marks the steered hero.
    /// </summary>
    public GameObject ObjMainHeroEff;
    /// <summary>
    /// The fight's units by pid.
    /// </summary>
    public Dictionary<int, GameUnit> units = new Dictionary<int, GameUnit>();

    public List<Warrior> listSelfWarriorTeam = new List<Warrior>();

    public Warrior activeWarrior { get; set; }

    public FightMgr()
    {
        Instance = this;
        IsGameOver = false;
    }

    /// <summary>
    /// A new fight over the teams of these players.
    /// </summary>
    public static FightMgr Create(List<FightPlayer> selfTeam, List<FightPlayer> enemyTeam)
    {
        FightMgr mgr = new FightMgr();
        if (selfTeam != null)
        {
            mgr.listSelfTeam = selfTeam;
        }
        if (enemyTeam != null)
        {
            mgr.listEnemyTeam = enemyTeam;
        }
        return mgr;
    }

    /// <summary>
    /// Registers a unit of the fight under pid; with isEnemy it joins the enemy warriors.
    /// </summary>
    public void AddUnit(int pid, GameUnit unit, bool isEnemy = false)
    {
        if (unit == null)
        {
            return;
        }
        units[pid] = unit;
        Warrior warrior = unit as Warrior;
        if (isEnemy && warrior != null && !listEnemyWarriorTeam.Contains(warrior))
        {
            listEnemyWarriorTeam.Add(warrior);
        }
    }

    /// <summary>
    /// The per-frame tick of the fight: units that are gone leave the registry.
    /// </summary>
    public void Run()
    {
        List<int> gone = new List<int>();
        foreach (KeyValuePair<int, GameUnit> pair in units)
        {
            if (pair.Value == null)
            {
                gone.Add(pair.Key);
            }
        }
        foreach (int pid in gone)
        {
            units.Remove(pid);
        }
    }

    /// <summary>
    /// Every ultimate spell waits at least seconds before it can be cast again.
    /// </summary>
    public void SetUltimateSpellsCCD(float seconds)
    {
        foreach (NormalSpellBase spell in ultimateSpells)
        {
            if (spell != null && spell.cdRemain < seconds)
            {
                spell.SetCooldown(seconds);
            }
        }
    }

    /// <summary>
    /// The first warrior added becomes the active one. While the list holds null placeholders (a
    /// team loading slot by slot) the loader fills its slot and picks the active one itself.
    /// </summary>
    public void AddSelfWarrior(Warrior warrior)
    {
        if (warrior == null || listSelfWarriorTeam.Contains(warrior) || listSelfWarriorTeam.Contains(null))
        {
            return;
        }
        listSelfWarriorTeam.Add(warrior);
        if (activeWarrior == null)
        {
            activeWarrior = warrior;
        }
    }
}
