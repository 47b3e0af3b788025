/*
 * Loot rows grouped for lookup. OnFinished takes every row from GetAll and groups it by lootEntry
 * in a static map, sorting each group by group. GetLoots returns one group. GetLootRewards
 * flattens the rewardEntry values of several groups.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class LootTemplate : ITemplate<int>
{
    public int entry;
    public int lootEntry;
    public int rewardEntry;
    public int group;
    public int weight;
    public int chooseWeight;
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

public class LootTemplateData : TemplateDict<int, LootTemplate>
{
    /// <summary>
    /// Maps lootEntry to its rows, ascending by group after OnFinished runs.
    /// </summary>
    private static Dictionary<int, List<LootTemplate>> lootData = new Dictionary<int, List<LootTemplate>>();
    protected override void OnFinished()
    {
        LootTemplate[] loots = GetAll();
        for (int i = 0; i < loots.Length; i++)
        {
            List<LootTemplate> subLoot = null;
            if (!lootData.TryGetValue(loots[i].lootEntry, out subLoot))
            {
                subLoot = new List<LootTemplate>();
                lootData.Add(loots[i].lootEntry, subLoot);
            }
            subLoot.Add(loots[i]);
        }
        foreach (List<LootTemplate> subLoot in lootData.Values)
        {
            // List.Sort is not stable, so rows that share a group value may not keep their load
            // order.
            subLoot.Sort((LootTemplate s1, LootTemplate s2) => { return s1.group.CompareTo(s2.group); });
        }
    }
    /// <summary>
    /// Logs a warning and returns null for an unknown lootEntry; otherwise returns the stored list
    /// itself.
    /// </summary>
    public static List<LootTemplate> GetLoots(int lootEntry)
    {
        List<LootTemplate> ret = null;
        if (!lootData.TryGetValue(lootEntry, out ret))
        {
            UnityEngine.Debug.LogWarning("Can't find data with " + lootEntry + " (at LootTemplateData )");
        }

        return ret;
    }
    /// <summary>
    /// Skips a null array and non-positive entries, and keeps duplicate rewards. The output order
    /// follows lootEntries, then the group order within each.
    /// </summary>
    public static List<int> GetLootRewards(int[] lootEntries)
    {
        List<int> rewards = new List<int>();
        if (lootEntries != null)
        {
            for (int i = 0; i < lootEntries.Length; i++)
            {
                if (lootEntries[i] > 0)
                {
                    List<LootTemplate> retList = GetLoots(lootEntries[i]);
                    if (retList != null)
                    {
                        foreach (LootTemplate loot in retList)
                        {
                            rewards.Add(loot.rewardEntry);
                        }
                    }
                }
            }
        }
        return rewards;
    }
}
