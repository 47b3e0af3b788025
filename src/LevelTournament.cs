using System;
using System.Collections.Generic;

/// <summary>
/// The arena level: loads the scene of its entry; the fight reports its end through OnFinishCombat.
/// </summary>
public class LevelTournament : LevelBase
{
    public int entry { get; private set; }
    public bool manualUltimateSpell { get; private set; }

    private Action onFinishCallback;
    private Action<bool, float, LevelTournament> onFinishAfterDelayCallback;
    private Func<PlayerBase, List<WarriorCard>> getTeamFunc;

    public LevelTournament(int entry, bool manualUltimateSpell, Action onFinish, Action<bool, float, LevelTournament> onFinishAfterDelay, Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        levelType = LevelTypes.Tournament;
        this.entry = entry;
        this.manualUltimateSpell = manualUltimateSpell;
        onFinishCallback = onFinish;
        onFinishAfterDelayCallback = onFinishAfterDelay;
        getTeamFunc = getTeam;
    }

    public static LevelTournament current
    {
        get { return LevelLoader.Instance.CurLevel as LevelTournament; }
    }

    /// <summary>
    /// Without a team function, the player's full team fights.
    /// </summary>
    public List<WarriorCard> GetTeam(PlayerBase player)
    {
        if (getTeamFunc != null)
        {
            return getTeamFunc(player);
        }
        return player.fullTeam;
    }

    /// <summary>
    /// Reports the end of the fight: the finish callback, then the result callback.
    /// </summary>
    public void OnFinishCombat(bool isWinner, float combatTime)
    {
        if (onFinishCallback != null)
        {
            onFinishCallback();
        }
        if (onFinishAfterDelayCallback != null)
        {
            onFinishAfterDelayCallback(isWinner, combatTime, this);
        }
    }

    protected override void OnStart()
    {
        Scene.LoadScene(entry);
    }

    protected override void OnDestroy(object param)
    {
        Scene.LoadScene(Scene.CITY_ID);
    }

    public static LevelTournament Create(int entry, bool manualUltimateSpell, Action onFinish, Action<bool, float, LevelTournament> onFinishAfterDelay, Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        if (entry <= 0)
        {
            return null;
        }
        return new LevelTournament(entry, manualUltimateSpell, onFinish, onFinishAfterDelay, getTeam);
    }
}
