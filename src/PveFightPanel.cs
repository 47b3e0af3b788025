using System.Collections.Generic;

/// <summary>
/// The PvE fight panel: the boss's hp bar over the fight.
/// </summary>
public class PveFightPanel : PanelLogic
{
    public static PveFightPanel instance { get; private set; }

    /// <summary>
    /// The bosses on show, by creature entry.
    /// </summary>
    public static Dictionary<int, BossCreature> bossList = new Dictionary<int, BossCreature>();

    public BossCreature bossInfo
    {
        get
        {
            foreach (BossCreature boss in bossList.Values)
            {
                return boss;
            }
            return null;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
        bossList.Clear();
    }
}
