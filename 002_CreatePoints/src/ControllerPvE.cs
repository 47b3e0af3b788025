using UnityEngine;

/// <summary>
/// Runs the fight of a PvE scene.
/// </summary>
public class ControllerPvE : MonoBehaviour
{
    public static ControllerPvE Instance { get; private set; }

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
