/*
 * Defines a stage record whose Init splits four ';'-separated string fields into int arrays, and a
 * data class that groups stages by campaignEntry. OnRowFinished appends each stage to its
 * campaign's list and OnFinished sorts every list by entry, ascending. GetStages then copies out
 * the stages of one campaign that match a stageType, keeping that sorted order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class StageTemplate : ITemplate<int>
{
    public int entry;
    public string title;
    public string description;
    public int campaignEntry;
    public string sceneEntries;
    public string needStageEntries;
    public int nextStageEntry;
    public int needStamina;
    public int stageType;
    public bool isTrivial;
    public int stageIndex;
    public int challengeCount;
    public int rewardGold;
    public int rewardExp;
    public int rewardPExp;
    public int lootEntry;
    public int extraLootEntry;
    public int extraVipLootEntry;
    public string scoreTimes;
    public string creatureEntries;
    [AssetManager.AssetPathAttr]
    public string iconPath;
	public int bosshpnum;
    [NonSerialized]
    public int[] sceneEntryList;
    [NonSerialized]
    public int[] needStageEntryList;
    [NonSerialized]
    public int[] scoreTimeList;
	[NonSerialized]
	public int[] creatureList;
    public void Init()
    {
        sceneEntryList = TypeParser.ParseArray<int>(sceneEntries, ';');
        needStageEntryList = TypeParser.ParseArray<int>(needStageEntries, ';');
        scoreTimeList = TypeParser.ParseArray<int>(scoreTimes, ';');
		creatureList = TypeParser.ParseArray<int>(creatureEntries, ';');
    }
    public int GetKey()
    {
        return entry;
    }
}

public class StageTemplateData : TemplateDict<int, StageTemplate>
{
    /// <summary>
    /// Shared static index from campaignEntry to its stages; a list is created the first time its
    /// campaign appears, and nothing here clears the index.
    /// </summary>
    static Dictionary<int, List<StageTemplate>> stagesInCampaign = new Dictionary<int, List<StageTemplate>>();

    /// <summary>
    /// Returns the stored list itself, or null when the campaign has no stages. It is private, so
    /// outside callers only receive the filtered copies built by GetStages.
    /// </summary>
    static List<StageTemplate> GetCampaignStages(int campaignEntry)
    {
        List<StageTemplate> stages = null;
        if (!stagesInCampaign.TryGetValue(campaignEntry, out stages))
            return null;
        return stages;
    }

    static public List<StageTemplate> GetStages(int campaignEntry, int stageType)
    {
        // A fresh list is returned even for an unknown campaign, so callers get an empty list
        // rather than null.
        List<StageTemplate> stages = new List<StageTemplate>();
        var stageInCampaign = GetCampaignStages(campaignEntry);
        if (stageInCampaign != null)
        {
            foreach (var stage in stageInCampaign)
            {
                if (stage.campaignEntry == campaignEntry && stage.stageType == stageType)
                {
                    stages.Add(stage);
                }
            }
        }
        return stages;
    }
    protected override void OnRowFinished(StageTemplate template)
    {
        List<StageTemplate> stages = null;
        if (!stagesInCampaign.TryGetValue(template.campaignEntry, out stages))
        {
            stages = new List<StageTemplate>();
            stagesInCampaign[template.campaignEntry] = stages;
        }
        stages.Add(template);
    }
    protected override void OnFinished()
    {
        foreach (var stagesWithCampaign in stagesInCampaign.Values)
        {
            // Sorting by entry turns, for example, entries 103, 101, 102 into 101, 102, 103. This
            // fixes the order GetStages reports regardless of the order the rows arrived in.
            stagesWithCampaign.Sort(delegate(StageTemplate s1, StageTemplate s2)
            {
                return s1.entry.CompareTo(s2.entry);
            });
        }
    }
}
