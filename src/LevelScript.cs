using System.Collections.Generic;

/// <summary>
/// The script of a fight scene: Init sets up the fight when the scene's objects wake, ShowUI opens
/// its panels.
/// </summary>
public class LevelScript : LevelScriptBase
{
    public static LevelScript Instance { get; protected set; }

    /// <summary>
    /// The camera shake played when the fight ends.
    /// </summary>
    public string VibrateOnEnd = "vibrate_09";

    protected virtual void Awake()
    {
        Instance = this;
        LevelSelector.CurLevelScript = this;
        Init();
    }

    /// <summary>
    /// Makes the fight over the player's team unless one is waiting for this scene (set by
    /// LuaHelp.SetFightPlayers and not fought yet).
    /// </summary>
    public virtual void Init()
    {
        Instance = this;
        FightMgr.pause = false;
        if (FightMgr.Instance == null || FightMgr.Instance.listSelfWarriorTeam.Count > 0)
        {
            FightPlayer self = new FightPlayer();
            LevelPvE level = LevelLoader.Instance.CurLevel as LevelPvE;
            if (level != null)
            {
                self.warriors = level.GetFightTeamCard();
            }
            else if (Player.mainPlayer != null)
            {
                self.warriors = Player.mainPlayer.GetFightTeamCard();
            }
            FightMgr.Create(new List<FightPlayer> { self }, null);
        }
    }

    public virtual void ShowUI()
    {
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
