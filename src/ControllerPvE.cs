using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the fight of a PvE scene: the self team comes in at the controller's point, slot 0 the
/// steered hero, every warrior with its PvE AI; the hero's auto play goes by the objectives.
/// </summary>
public class ControllerPvE : MonoBehaviour
{
    public static ControllerPvE Instance { get; private set; }

    /// <summary>
    /// The companions fight; off, their AI does not start.
    /// </summary>
    public bool isEnableFight = true;

    private AutoObjectiveManager autoObjectiveMgr = new AutoObjectiveManager();

    public AutoObjectiveManager AutoObjectiveMgr
    {
        get { return autoObjectiveMgr; }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The cards of FightMgr's self team (made by the scene's LevelScript) spawn in their order.
    /// </summary>
    void Start()
    {
        GameMode.fightMode = Fight_Mode.PVE;
        List<Warrior> team = FightMgr.Instance.listSelfWarriorTeam;
        foreach (FightPlayer player in FightMgr.Instance.listSelfTeam)
        {
            foreach (WarriorCard card in player.warriors)
            {
                if (card != null)
                {
                    Spawn(card, team, team.Count);
                }
            }
        }
    }

    /// <summary>
    /// A null placeholder holds the slot, so each async load fills its own index.
    /// </summary>
    void Spawn(WarriorCard card, List<Warrior> team, int index)
    {
        team.Add(null);
        WarriorLoader.LoadWarriorAsync(card, transform.position, transform.rotation, delegate(Warrior warrior)
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f));
            warrior.EnablePassiveSpells();
            warrior.friendlyHpBar = true;
            FightMgr.Instance.AddUnit(warrior.pid, warrior);
            NGUITools.AddMissingComponent<LevelPveWarriorAI>(warrior.gameObject);
            team[index] = warrior;
            if (index == 0)
            {
                FightMgr.Instance.activeWarrior = warrior;
                warrior.isControlled = true;
                KofJoystickEvent.OnWarriorLoaded(warrior);
            }
        });
    }

    void Update()
    {
        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }
        autoObjectiveMgr.UpdateWarriorAutoObjective(FightMgr.Instance.activeWarrior, FightMgr.autoObjectiveWorking);
        FightMgr.Instance.Run();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// True when no warrior of the self team is dead or gone; false outside a fight.
    /// </summary>
    public bool IsAllHeroAlive()
    {
        if (FightMgr.Instance == null)
        {
            return false;
        }
        foreach (Warrior warrior in FightMgr.Instance.listSelfWarriorTeam)
        {
            if (warrior == null || warrior.isDead)
            {
                return false;
            }
        }
        return true;
    }
}
