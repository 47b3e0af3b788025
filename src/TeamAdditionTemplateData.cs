/*
 * Defines team bonus records keyed by entry, and a data class that groups them by mainType. Three
 * lookups each pick one record of a given AddType: by the highest subType not above a level, by
 * per-subType counts taken from an array, or by counting team member levels from the highest
 * subType down. All three return null when the type has no records.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class TeamAdditionTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string iconPath;
    public int mainType;
    public int subType;
    public int number;
    public int maxHp;
    public int damage;
    public int armor;
    public int crit;
    public int dodge;
    public int critDmgRatio;
    public int dmgPower;
    public int dmgReduction;
    public string desc;
    public void Init()
    {

    }
    public int GetKey()
    {
        return entry;
    }
}

public class TeamAdditionTemplateData : TemplateDict<int, TeamAdditionTemplate>
{
    /// <summary>
    /// Static index from mainType to records in row order. QueryAddition re-sorts these shared
    /// lists in place.
    /// </summary>
    private static Dictionary<int, List<TeamAdditionTemplate>> matchTemplate = new Dictionary<int, List<TeamAdditionTemplate>>();
    protected override void OnRowFinished(TeamAdditionTemplate template)
    {
        base.OnRowFinished(template);
        List<TeamAdditionTemplate> templateList = null;
        matchTemplate.TryGetValue(template.mainType, out templateList);
        if (templateList == null)
        {
            templateList = new List<TeamAdditionTemplate>();
            matchTemplate.Add(template.mainType, templateList);
        }
        templateList.Add(template);
    }
    /// <summary>
    /// Picks the record with the largest subType that does not exceed minLevel, after clamping
    /// minLevel to zero. For example, subTypes 1, 3 and 5 with minLevel 4 give the subType 3
    /// record; if every subType exceeds minLevel, the result is null.
    /// </summary>
    public static TeamAdditionTemplate GetAddition(AddType type, int minLevel)
    {
		if (minLevel < 0)
			minLevel = 0;
        List<TeamAdditionTemplate> templateList = null;
        matchTemplate.TryGetValue((int)type, out templateList);
        if (templateList == null)
        {
			return null;
        }
        TeamAdditionTemplate ret = null;
		for (int i = 0; i < templateList.Count; i++)
		{
			var template = templateList[i];
			if (template == null || template.subType > minLevel)
				continue;
			if (ret == null || template.subType > ret.subType)
			{
				ret = template;
			}
		}
        return ret;
    }
    /// <summary>
    /// Treats subType as a 1-based index into number. A record qualifies when number[subType - 1]
    /// is at least its number field, so subTypes below 1 or beyond the array length are skipped.
    /// </summary>
    public static TeamAdditionTemplate GetAddition(AddType type, int[] number)
    {
        if (number == null)
            return null;
        List<TeamAdditionTemplate> templateList = null;
        matchTemplate.TryGetValue((int)type, out templateList);
        if (templateList == null)
        {
            return null;
        }
        TeamAdditionTemplate ret = null;
        for (int i = 0; i < templateList.Count; i++)
        {
            var template = templateList[i];
            if (template.subType > number.Length)
                continue;
            int numberIndex = template.subType - 1;
            if (numberIndex < 0 || numberIndex >= number.Length)
                continue;
            if (number[numberIndex] < template.number)
                continue;
            if (ret != null)
            {
                // A later qualifying record replaces the current one only if neither its subType
                // nor its number is smaller. When the two disagree, the result therefore depends
                // on row order.
                if (template.subType >= ret.subType && template.number >= ret.number)
                {
                    ret = template;
                }
            }
            else
            {
                ret = template;
            }
        }
        return ret;
    }

    /// <summary>
    /// 查找加成
    /// </summary>
    /// <param name="type"></param>
    /// <param name="levelsInTeam">队伍中英雄等级表</param>
    /// <returns></returns>
    public static TeamAdditionTemplate QueryAddition(AddType type, List<int> levelsInTeam)
    {
        List<TeamAdditionTemplate> queryTemplates;
        if (!matchTemplate.TryGetValue((int)type, out queryTemplates))
        {
            return null;
        }
        // 按要求数量倒排
        queryTemplates.Sort((TeamAdditionTemplate l, TeamAdditionTemplate r) => { return r.subType.CompareTo(l.subType); });

        // 构建等级对应队伍中队员数量表
        Dictionary<int, int> sizeOfLevels = new Dictionary<int, int>();
        levelsInTeam.ForEach((int lv) =>
        {
            if (!sizeOfLevels.ContainsKey(lv))
                sizeOfLevels.Add(lv, 1);
            else
                sizeOfLevels[lv]++;
        });

        // 查找
        int cumulativeSize = 0;
        // Walking from the highest subType down, cumulativeSize counts members whose level equals
        // an already visited subType, so a record can match on those alone. For example, take
        // levels 5, 5, 3 against subTypes 5 (number 3) and 3 (number 3): subType 5 finds 2, short
        // of 3; subType 3 adds 1 to reach 3 and is returned. Levels matching no subType are never
        // counted.
        foreach (var template in queryTemplates)
        {
            // 先累加其他等级的数量
            if (cumulativeSize >= template.number)
                return template;
            int sizeOfLevel = 0;
            if (sizeOfLevels.TryGetValue(template.subType, out sizeOfLevel) && sizeOfLevel + cumulativeSize >= template.number)
                return template;
            cumulativeSize += sizeOfLevel;
        }
        return null;
    }
}
