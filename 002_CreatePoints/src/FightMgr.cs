using System.Collections.Generic;

/// <summary>
/// The fight registry: the self team's warriors and the one the player steers. A level's fight
/// makes one; Instance is null outside a fight.
/// </summary>
public class FightMgr
{
    public static FightMgr Instance { get; private set; }

    /// <summary>
    /// The fight is paused: units stop acting and input is ignored.
    /// </summary>
    public static bool pause = false;
    public static bool canUseBattlePet = false;

    public List<Warrior> listSelfWarriorTeam = new List<Warrior>();

    public Warrior activeWarrior { get; set; }

    public FightMgr()
    {
        Instance = this;
    }

    /// <summary>
    /// The first warrior added becomes the active one.
    /// </summary>
    public void AddSelfWarrior(Warrior warrior)
    {
        if (warrior == null || listSelfWarriorTeam.Contains(warrior))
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
