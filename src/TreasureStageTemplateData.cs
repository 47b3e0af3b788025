/*
 * Defines treasure stage records whose Init splits sceneEntries and followerCondParams on ';' into
 * int collections. A data class's OnRowFinished groups the records by stageType in row order, and
 * GetStages reads those groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class TreasureStageTemplate : ITemplate<int>
{
    public int entry;
    public string title;
    public string description;
    public string sceneEntries;
    public int stageType;
    public int needPLevel;
    public int timeLimit;
    public int rewardGold;
    public int lootEntry;
    [AssetManager.AssetPathAttr]
    public string iconPath;
    public int followerCond;
    public int followerCondEffect;
    public int followerCondFilter;
    public string followerCondParams;
    public string followerCondDesc;
    [NonSerialized]
    public int[] sceneEntryList;
    [NonSerialized]
    public List<int> followerCondTable;
    public void Init()
    {
        sceneEntryList = TypeParser.ParseArray<int>(sceneEntries, ';');
        // ToList converts the parsed array into the List type that followerCondTable is declared
        // as.
        followerCondTable = TypeParser.ParseArray<int>(followerCondParams, ';').ToList();
    }
    public int GetKey()
    {
        return entry;
    }
}

public class TreasureStageTemplateData : TemplateDict<int, TreasureStageTemplate>
{
    static Dictionary<int, List<TreasureStageTemplate>> stagesWithType = new Dictionary<int, List<TreasureStageTemplate>>();
    /// <summary>
    /// Returns the shared stored list rather than a copy, so changes made by a caller affect later
    /// lookups. Returns null when no stage has that type.
    /// </summary>
    static public List<TreasureStageTemplate> GetStages(int stageType)
    {
        List<TreasureStageTemplate> stages = null;
        if (!stagesWithType.TryGetValue(stageType, out stages))
            return null;
        return stages;
    }
    protected override void OnRowFinished(TreasureStageTemplate template)
    {
        List<TreasureStageTemplate> stages = null;
        if (!stagesWithType.TryGetValue(template.stageType, out stages))
        {
            stages = new List<TreasureStageTemplate>();
            stagesWithType[template.stageType] = stages;
        }
        stages.Add(template);
    }
}
