/*
 * A world boss level. It loads its scene entry on start, derives two countdowns from the player's
 * world boss timers, and passes combat results to the callbacks given at creation. The team comes
 * from the optional getTeam delegate, or the player's full team if none is set. When leaving,
 * RetWBScene re-enters through the world boss script and anything else loads the city; a null
 * param counts as Leave.
 */
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using KFrame;

public class LevelWorldBoss : LevelBase
{
    private int entryLevelID;
    private Action onFinishCallback;
    private Action<bool, float, LevelWorldBoss> onFinishAfterDelayCallback;
    private Func<PlayerBase, List<WarriorCard>> getTeamFunc;
	private bool _isAutoJoinFight = false;

    public LevelWorldBoss(int entry, bool manualUltimateSpell, Action onFinish, Action<bool, float, LevelWorldBoss> onFinishAfterDelay, Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        levelType = LevelTypes.WorldBoss;
        entryLevelID = entry;
        getTeamFunc = getTeam;
        this.manualUltimateSpell = manualUltimateSpell;
        onFinishCallback = onFinish;
        onFinishAfterDelayCallback = onFinishAfterDelay;
        this.isFighting = false;
    }

    public static LevelWorldBoss current
    {
        get
        {
            if (LevelLoader.Instance.CurLevel == null)
                return null;
            return LevelLoader.Instance.CurLevel as LevelWorldBoss;
        }
    }

    public bool manualUltimateSpell
    {
        get;
        protected set;
    }

    public override int missionLeftTime
    {
        get
        {
            // Example: with WBtimeLeft 300 and 120 seconds elapsed, 180 is returned; a negative
            // timer gives -1.
            if (Player.mainPlayer.WBtimeLeft >= 0)
            {
                return Math.Max(0, Player.mainPlayer.WBtimeLeft - ElapsedTime);
            }
            return -1;
        }
    }

    public int realFightLeftTime
    {
        get
        {
            if (Player.mainPlayer.WBrepaireTimeLeft >= 0)
            {
                return Math.Max(0, Player.mainPlayer.WBrepaireTimeLeft - ElapsedTime);
            }
            return -1;
        }
    }

    public bool isAutoJoinFight
    {
		get
		{
			return _isAutoJoinFight;
		}
		
		set
		{
			_isAutoJoinFight = value;
		}
    }

    public bool isFighting
    {
        get;
        set;
    }

    public List<WarriorCard> GetTeam(PlayerBase player)
    {
        if (getTeamFunc != null)
        {
            return getTeamFunc.Invoke(player);
        }
        return player.fullTeam;
    }

    public void ResetStartTime()
    {
        // The integer and float start times are reset together so they stay consistent.
        startTime = (int)Time.time;
        fstartTime = Time.time;
    }

    public void OnTimerChanged(float delta)
    {
        // The delta is truncated to int for both fields, so a delta of 2.7 moves both start times
        // back by 2.
        this.startTime -= (int)delta;
        this.fstartTime -= (int)delta;
    }

    public void OnFinishCombat(bool isWinner, float combatTime)
    {
        if (onFinishCallback != null)
        {
            onFinishCallback.Invoke();
        }
        // Lua is notified after the finish callback, whatever that callback does.
        LuaSystem.Instance().CacheCall("OnTournamentResult",new object[] { isWinner });
    }

    public void OnFinishCombatAfterDelay(bool isWinner, float combatTime)
    {
        if (onFinishAfterDelayCallback != null)
        {
            onFinishAfterDelayCallback.Invoke(isWinner, combatTime, this);
        }
    }

    protected override void OnStart()
    {
        Debug.Log("OnStart WorldBoss scene.");
        LoadLevel(null);
    }

    protected override void OnEnd()
    {
    }

    /// <summary>
    /// Waits for action play to finish before reporting the stage, then waits for the fight to
    /// unpause before pausing it and reporting the win.
    /// </summary>
    IEnumerator FinishStage()
    {
        while (GameMode.isActionPlay)
            yield return null;
        if (LevelStage.current != null)
        {
            LuaSystem.Instance().CacheCall("OnFinishStage", new System.Object[]{ LevelStage.current.entry});
        }

        while (FightMgr.pause)
            yield return null;

        FightMgr.pause = true;
        LuaSystem.Instance().CacheCall("OnBattleWin", ElapsedTime, 1);
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        if (param == null)
        {
            param = LeaveTypes.Leave;
        }
        // The param is expected to be a boxed int.
        LeaveTypes leaveType = (LeaveTypes)(int)param;

        switch (leaveType)
        {
            case LeaveTypes.RetWBScene:
                if (LevelWorldBossScript.Instance != null)
                    LevelWorldBossScript.Instance.ReEnter();
                break;
            default:
                Scene.LoadScene(Scene.CITY_ID);
                break;
        }
    }

    private bool LoadLevel(Action onLoaded=null)
    {
        // Create already rejects non-positive entries; this check covers direct construction.
        if (entryLevelID <= 0)
        {
            return false;
        }
        Scene.LoadScene(entryLevelID, onLoaded);
        return true;
    }

    public static LevelWorldBoss Create(int entry, bool manualUltimateSpell, Action onFinish, Action<bool, float, LevelWorldBoss> onFinishAfterDelay, Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        if (entry <= 0)
        {
            return null;
        }

        return new LevelWorldBoss(entry, manualUltimateSpell, onFinish, onFinishAfterDelay, getTeam);
    }
}
