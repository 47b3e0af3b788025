/*
 * The level model for treasure and experience stages. Create builds it from a Lua stage table,
 * which backs most of its properties. Scene loading maps a zero-based index onto the Lua scene
 * list. OnTimer summarizes the level once the time limit has passed. Ending and summarizing both
 * report elapsed time, killed gold and the star count to Lua, with a final argument of 1 on end
 * and 0 on summarize. The team's warrior cards are collected at construction, and StealSceneGold
 * takes gold out of the scene pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using KFrame;

/// <summary>
/// For goldStage, expStage
/// stageType: treasureStage = 3, ExpStage = 4
/// </summary>
public class LevelTreasureStage : LevelPvE
{
    public TreasureStageTemplate template = null;
    public LuaTable luatemplate = null;
    private List<WarriorCard> warriors = new List<WarriorCard>();
    private bool followerCondFulfilled = false;
    private int[] followers;
    /// <summary>
    /// A value of -2 means not yet read from Lua; anything from -1 up is the cached value.
    /// </summary>
    private int _timeLimit = -2;
    private int _stageType = -2;
    int _KilledGold = 0;

    public LevelTreasureStage(int stageEntry, int[] team, int inviteId, int[] rewardEntries, TreasureStageTemplate stageTemplate)
        : base(stageEntry, inviteId, rewardEntries)
    {
        levelType = LevelTypes.TreasureStage;
        template = stageTemplate;
        InitFollowerCond(team);
    }

    public static LevelTreasureStage current
    {
        get
        {
            if (LevelLoader.Instance.CurLevel == null)
                return null;

            return LevelLoader.Instance.CurLevel as LevelTreasureStage;
        }
    }

    public override int SceneCount
    {
        get { return ((LuaTable)luatemplate["sceneEntryList"]).Count; }
    }
    
    public string title
    {
        get { return luatemplate["title"] as string; }
    }

    public int bosshpnum
    {
        // Lua numbers arrive as double, so they are unboxed as double before the cast to int.
        get { return (int)(double)luatemplate["bosshpnum"]; }
    }
    
    public int timeLimit
    {
        get 
        {
            if (_timeLimit < -1)
                _timeLimit = (int)(double)luatemplate["timeLimit"];

            return _timeLimit;
        }
    }

    public int stageType
    {
        get
        {
            if (_stageType < -1)
                _stageType = (int)(double)luatemplate["stageType"];

            return _stageType;
        }
    }

    public override int missionLeftTime
    {
        get
        {
            if (timeLimit >= 0)
            {
                // Example: with timeLimit 180 and 200 seconds elapsed, the result is clamped to 0;
                // a negative limit gives -1, meaning no limit.
                return Math.Max(0, timeLimit - ElapsedTime);
            }
            return -1;
        }
    }

    public override string stageTarget
    {
        get
        {
            return luatemplate["stageTarget"] as string;
        }
    }

    public int rewardGold
    {
        get { return (int)(double)luatemplate["rewardGold"]; }
    }

    public int KilledGold
    {
        get{ return _KilledGold; }
        set{ _KilledGold = value; }
    }

    protected override void ClearData()
    {
        base.ClearData();
        // Refills goldLeft from the Lua rewardGold every time the data is cleared.
        this.goldLeft = (int)(double)luatemplate["rewardGold"];
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        LuaSystem.Instance().CacheCall("OnTreasureWin", ElapsedTime, KilledGold, CalcStarLv(), 1);
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        Scene.LoadScene(Scene.CITY_ID, delegate
        {
        });
    }

    protected override void OnSummarize(object param)
    {
        LuaSystem.Instance().CacheCall("OnTreasureWin", ElapsedTime, KilledGold, CalcStarLv(), 0);
        KofJoystickEvent.SetVisible(false);
    }

    /// <summary>
    /// Each scoreTimeList entry is a comma-separated string whose first number is the condition
    /// type, and each condition that is met adds one star. Example: "2,60" with 45 seconds elapsed
    /// adds a star; "3,50" on a hero with maxHp 2000 needs hp of at least 1000. Unknown types and
    /// empty entries add nothing. The loop starts at 1 because Lua tables are 1-based.
    /// </summary>
    public override int CalcStarLv()
    {
        //模版类型: 1 无条件, 2 通关时间小于xx秒, 3 英雄血量大于等于xx%, 4 英雄存活

        LuaTable sclist = (LuaTable)luatemplate["scoreTimeList"];
        if (sclist == null)
        {
            Debug.LogWarning("luatemplate luascoreTimeList not found ");
            return 0;
        }
        int score = 0;
        for (int i = 1; i <= sclist.Count; ++i)
        {
            int[] condition = TypeParser.ParseArray<int>(sclist[i] as string, ',');
            if (condition.Length <= 0)
                continue;

            if (condition[0] == 1)
            {
                score += 1;
            }
            else if (condition[0] == 2)
            {
                if (ElapsedTime < condition[1])
                {
                    score += 1;
                }
            }
            else if (condition[0] == 3)
            {
                Warrior hero = FightMgr.Instance.activeWarrior;
                float minHp = condition[1] * hero.maxHp / 100f;
                if (hero.hp >= minHp)
                {
                    score += 1;
                }

            }
            else if (condition[0] == 4)
            {
                if (ControllerPvE.Instance.IsAllHeroAlive())
                {
                    score += 1;
                }
            }
        }

        return score;
    }

    public override void OnTimer(float diff)
    {
        base.OnTimer(diff);

        // Only a positive limit ends the stage; a limit of 0 or -1 never triggers the summary.
        if (IsStart && !missionComplete && (timeLimit > 0 && ElapsedTime >= timeLimit))
        {
            LevelLoader.Instance.SummarizeLevel();
        }
    }

    protected override bool LoadLevel(int index, Action onLoaded=null)
    {
        LuaTable sceneEntryList = (LuaTable)luatemplate["sceneEntryList"];
        if (sceneEntryList == null)
        {
            Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);
            return false;
        }
        if (index < 0 || index >= sceneEntryList.Count) {
            Debug.LogWarning("Stage level index out of range " + index);
            return false;
        }

        // index + 1 converts to Lua's 1-based list, whose entries are scene ids stored as strings.
        Scene.LoadScene(int.Parse(sceneEntryList[index + 1] as string), onLoaded);
        return true;
    }

    public override WarriorCard[] GetFirstTeamCard()
    {
        return Player.mainPlayer.GetFirstTeamCard();
    }

    public override WarriorCard[] GetFightTeamCard()
    {
        // The array is sized by the player's team count: missing slots are null and warriors
        // beyond that count are dropped.
        WarriorCard[] baseTeam = new WarriorCard[Player.mainPlayer.teams.Count];
        for (int i = 0; i < baseTeam.Length; ++i )
        {
            baseTeam[i] = (i >= warriors.Count ? null : warriors[i]);
        }

        return baseTeam;
    }

    protected override float GetLevelMultiplier(WarriorCard card)
    {
        return GetFollowerCondEffect(card);
    }

    /// <summary>
    /// Init followers
    /// </summary>
    private void InitFollowerCond(int[] team)
    {
        followers = team;
        foreach (int uid in followers)
        {
            // Unknown uids are skipped, so warriors can be shorter than team.
            WarriorCard card = Player.mainPlayer.GetWarriorCard(uid);
            if (card != null)
            {
                warriors.Add(card);
            }
        }
    }

    private float GetFollowerCondEffect(WarriorCard card)
    {
        // Always returns 1, so follower conditions do not change the level multiplier.
        return 1f;
    }

    public static LevelTreasureStage Create(int entry, int[] team, int invitePlayerId, int[] rewardEntries)
    {
        LuaTable stageData = TemplateLuaData.GetStageTemplateData(entry);
        if (stageData == null)
        {
            Debug.LogWarning("Lua Invalid stage for " + entry);
            return null;
        }

        int stageType = (int)(double)stageData["stageType"];
        LevelTreasureStage level = null;
        // Type 4 builds the LevelExpStage subclass; both branches leave template null and rely on
        // luatemplate.
        if (stageType == 4)
        {
            level = new LevelExpStage(entry, team, invitePlayerId, rewardEntries, null);
        }
        else if (stageType == 3)
        {
            level = new LevelTreasureStage(entry, team, invitePlayerId, rewardEntries, null);
        }
        else
        {
            Debug.LogWarning("Invalid treasure stage for " + entry);
            return null;
        }
        if (level != null)
        {
            level.luatemplate = stageData;
            return level;
        }
        return null;
    }

	// Operate gold of the scene
	public int GetSceneGold()
	{
		return sceneGoldLeft;
	}
	
	/// <summary>
	/// 把本关中某个关卡剩余的金币“偷走”，修改数据，但并没有发给客户端
	/// </summary>
	/// <param name="amount"></param>
	/// <returns>偷走的数值</returns>
	public int StealSceneGold(int amount)
	{
		// Example: with 300 gold left, a request for 500 takes 300 and leaves 0; a negative
		// request takes nothing.
		amount = Mathf.Clamp(amount, 0, sceneGoldLeft);
		sceneGoldLeft -= amount;
		return amount;
	}
}
