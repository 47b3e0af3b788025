using UnityEngine;

/// <summary>
/// Runs the fight of a PvE scene.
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
