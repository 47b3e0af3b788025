/*
 * Reward rows grouped by rewardEntry. OnFinished builds the static groups from GetAll, and
 * GetReward and GetRewards read them, optionally as copies. The array overload merges several
 * groups, sorts them by showPrority from high to low, and can drop non-positive priorities. It can
 * also fold repeated items into one row and cap the length.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class RewardTemplate : ITemplate<int>
{
    public int entry;
    public int rewardEntry;
    public int itemEntry;
    public int itemCount;
    public int showPrority;
    public RewardTemplate() { }
    /// <summary>
    /// Copies all five fields, so GetRewards can hand out rows whose itemCount may change without
    /// touching the stored ones.
    /// </summary>
    public RewardTemplate(RewardTemplate rhs)
    {
        this.entry = rhs.entry;
        this.rewardEntry = rhs.rewardEntry;
        this.itemEntry = rhs.itemEntry;
        this.itemCount = rhs.itemCount;
        this.showPrority = rhs.showPrority;
    }
    /// <summary>
    /// 实现ITemplate接口的方法
    /// </summary>
    public void Init()
    {
    }
    /// <summary>
    /// 实现ITemplate接口的方法
    /// 返回该表格模板对应的Key值
    /// </summary>
    /// <returns>Key值</returns>
    public int GetKey()
    {
        return this.entry;
    }
}

public class RewardTemplateData : TemplateDict<int, RewardTemplate>
{
    /// <summary>
    /// Maps rewardEntry to its rows in GetAll order.
    /// </summary>
    private static Dictionary<int, List<RewardTemplate>> rewardData = new Dictionary<int, List<RewardTemplate>>();
    protected override void OnFinished()
    {
        RewardTemplate[] rewards = GetAll();
        for (int i = 0; i < rewards.Length; i++)
        {
            List<RewardTemplate> subReward = null;
            if (!rewardData.TryGetValue(rewards[i].rewardEntry, out subReward))
            {
                subReward = new List<RewardTemplate>();
                rewardData.Add(rewards[i].rewardEntry, subReward);
            }
            subReward.Add(rewards[i]);
        }
    }
    /// <summary>
    /// Returns the first row of the group, or null when the group is missing (GetRewards logs the
    /// warning).
    /// </summary>
    public static RewardTemplate GetReward(int rewardEntry)
    {
        List<RewardTemplate> ret = GetRewards(rewardEntry);

        if (ret != null && ret.Count > 0)
        {
            return ret[0];
        }
        return null;

    }

    /// <summary>
    /// Returns the stored list itself unless clone is set; with clone, returns a new list of new
    /// copies. A missing group logs a warning and returns null.
    /// </summary>
    public static List<RewardTemplate> GetRewards(int rewardEntry, bool clone = false)
    {
        List<RewardTemplate> ret = null;
        if (!rewardData.TryGetValue(rewardEntry, out ret))
        {
            UnityEngine.Debug.LogWarning("Can't find data with " + rewardEntry + " (at RewardTemplateData )");
        }
        if (ret != null && clone)
        {
            List<RewardTemplate> rewardClone = new List<RewardTemplate>();
            for (int i = 0; i < ret.Count; i++)
            {
                rewardClone.Add(new RewardTemplate(ret[i]));
            }
            ret = rewardClone;
        }

        return ret;

    }

    public static List<RewardTemplate> GetRewards(int[] rewardEntries, bool removePrority = true, bool removeDuplicated = true, int maxCount = 8)
    {
        List<RewardTemplate> ret = new List<RewardTemplate>();
        if (rewardEntries != null)
        {
            for (int i = 0; i < rewardEntries.Length; i++)
            {
                if (rewardEntries[i] > 0)
                {
                    // removeDuplicated also serves as the clone flag, because merging adds into
                    // itemCount and must not change the stored rows.
                    List<RewardTemplate> retList = GetRewards(rewardEntries[i], removeDuplicated);
                    if (retList != null)
                    {
                        ret.AddRange(retList);
                    }
                }

            }
        }

        // Sorts by showPrority from high to low; List.Sort is not stable, so rows of equal
        // priority may reorder.
        ret.Sort((RewardTemplate s1, RewardTemplate s2) => {
            if (s1.showPrority > s2.showPrority)
            {
                return -1;
            }
            else if (s1.showPrority < s2.showPrority)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });

        if (removePrority)
        {
            // Drops rows with priority 0 or below.
            ret.RemoveAll((RewardTemplate s) => { return s.showPrority <= 0; });
        }

        if (removeDuplicated)
        {
            // Walks backwards; FindIndex returns the first row with the same itemEntry, and when
            // that is earlier, the count is added into it and this row is removed. Example: [A×2,
            // B×1, A×3] becomes [A×5, B×1].
            int retCount = ret.Count - 1;
            for (int i = retCount; i >= 0; --i)
            {
                int nextIdx = ret.FindIndex((RewardTemplate t) => { return ret[i].itemEntry == t.itemEntry; });
                if (nextIdx != i)
                {
                    ret[nextIdx].itemCount += ret[i].itemCount;
                    ret.RemoveAt(i);
                }
            }
        }

        // A maxCount of -1 keeps everything and 0 empties the list; values below -1 make
        // RemoveRange throw.
        if (maxCount != -1 && ret.Count > maxCount)
        {
            ret.RemoveRange(maxCount, ret.Count - maxCount);
        }

        return ret;
    }
}
