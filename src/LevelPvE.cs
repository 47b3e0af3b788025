using System;
using System.Collections.Generic;

/// <summary>
/// A player-versus-creatures level: its entry, inviter and rewards, the gold it pays out and the
/// scenes it loads. The constructor leaves the data alone; OnStart clears it, then loads the first
/// scene.
/// </summary>
public class LevelPvE : LevelBase
{
    public int entry;
    public int inviteId;
    public int[] rewardEntries;

    public int goldLeft;
    /// <summary>
    /// Gold still to be found in the loaded scene.
    /// </summary>
    public int sceneGoldLeft;
    public int collectedGold;
    public bool missionComplete;
    /// <summary>
    /// The item rewards still to be handed out in the level.
    /// </summary>
    public List<RewardTemplate> leftItemRewards = new List<RewardTemplate>();

    public static LevelPvE current
    {
        get { return LevelLoader.Instance.CurLevel as LevelPvE; }
    }

    public LevelPvE(int entry, int inviteId, int[] rewardEntries)
    {
        this.entry = entry;
        this.inviteId = inviteId;
        this.rewardEntries = rewardEntries;
    }

    public virtual int SceneCount
    {
        get { return 0; }
    }

    public virtual string stageTarget
    {
        get { return string.Empty; }
    }

    public virtual int CalcStarLv()
    {
        return 0;
    }

    public virtual WarriorCard[] GetFirstTeamCard()
    {
        return Player.mainPlayer.GetFirstTeamCard();
    }

    public virtual WarriorCard[] GetFightTeamCard()
    {
        return Player.mainPlayer.GetFightTeamCard();
    }

    protected virtual float GetLevelMultiplier(WarriorCard card)
    {
        return 1f;
    }

    protected virtual void ClearData()
    {
        goldLeft = 0;
        sceneGoldLeft = 0;
        collectedGold = 0;
        missionComplete = false;
        leftItemRewards.Clear();
        if (rewardEntries != null)
        {
            // A reward entry names a reward group; each of its rows is one item reward.
            foreach (int rewardEntry in rewardEntries)
            {
                List<RewardTemplate> rewards = RewardTemplateData.GetRewards(rewardEntry, true);
                if (rewards != null)
                {
                    leftItemRewards.AddRange(rewards);
                }
            }
        }
    }

    /// <summary>
    /// Loads scene index of the level; false when there is no such scene.
    /// </summary>
    protected virtual bool LoadLevel(int index, Action onLoaded = null)
    {
        return false;
    }

    protected override void OnStart()
    {
        ClearData();
        // All the gold left is in the first scene.
        sceneGoldLeft = goldLeft;
        LoadLevel(0);
    }
}
