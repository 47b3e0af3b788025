/*
 * Defines title rank records, and a data class that maps each level to a record and tracks the
 * highest level seen. GetTitle checks the caller's experience, star, quality, mount and wing
 * values against each record and resolves the resulting level through that map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class TitleTemplate : ITemplate<int>
{
    public int entry;
    public int level;
    public int exp;
    public int needStar;
    public int starCount;
    public int needQual;
    public int qualCount;
    public int mount;
    public int wing;
    public int reduce;
    public string name;
    public string path;
    public float damage;
    public float armor;
    public string desc;
    public string reward;
    [NonSerialized]
    public string[] descList;
    [NonSerialized]
    public Dictionary<int, int> rewardMap;
    /// <summary>
    /// needStar and needQual are raised to at least 1 because GetTitle uses them as 1-based indexes
    /// into the caller's star and quality count arrays.
    /// </summary>
    public void Init()
    {
        rewardMap = TypeParser.ParseDictionary<int, int>(reward, ';', ',');
        if (needStar <= 0)
            needStar = 1;
        if (needQual <= 0)
            needQual = 1;
        descList = desc.Split(',');
    }
    public int GetKey()
    {
        return entry;
    }
    public string GetDescByIndex(int index)
    {
        if (index < 0 || index >= descList.Length)
            return string.Empty;
        return descList[index];
    }
    /// <summary>
    /// Only positive reward keys count, so a map holding only zero or negative keys reports no
    /// reward.
    /// </summary>
    public bool ExistReward()
    {
        foreach (int key in rewardMap.Keys)
        {
            if (key > 0)
                return true;
        }
        return false;
    }
}

public class TitleTemplateData : TemplateDict<int, TitleTemplate>
{
    /// <summary>
    /// Holds the largest level passed to OnRowFinished. It starts at 0 and is not reset here.
    /// </summary>
    public static int maxLevel { get; private set; }

    private static Dictionary<int, TitleTemplate> matchTemplate = new Dictionary<int, TitleTemplate>();
    protected override void OnRowFinished(TitleTemplate template)
    {
        base.OnRowFinished(template);

        if (template.level >= maxLevel)
            maxLevel = template.level;

        var match = matchTemplate;
        TitleTemplate existing = null;
        // A later record with the same level replaces the earlier one, so GetTitleByLevel returns
        // the last such row.
        match.TryGetValue(template.level, out existing);
        if (existing == null)
        {
            match.Add(template.level, template);
        }
        else
        {
            match[template.level] = template;
        }
    }
    public static TitleTemplate GetTitleByLevel(int level)
    {
        TitleTemplate title = null;
        matchTemplate.TryGetValue(level, out title);
        return title;
    }
    /// <summary>
    /// Walks rows in GetAll order, which is assumed to be ascending by level, and stops at the
    /// first row whose requirement is not met. The level returned is the last row passed; if every
    /// row passes, it is the final row's level.
    /// </summary>
    public static TitleTemplate GetTitle(int exp, int[] starCount, int[] qualCount, int mountRank, int wingRank)
    {
        if (starCount == null || qualCount == null)
            return null;
        TitleTemplate[] templates = TemplateDict<int, TitleTemplate>.GetAll();
        int levelRet = 0;
        foreach (TitleTemplate item in templates)
        {
            if (exp < item.exp)
                break;
            // needStar - 1 picks which starCount slot to compare. For example, needStar 3 with
            // starCount 5 requires starCount[2] to be at least 5, and an array shorter than 3 ends
            // the walk.
            if (item.needStar - 1 >= starCount.Length || item.starCount > starCount[item.needStar - 1])
                break;
            if (item.needQual - 1 >= qualCount.Length || item.qualCount > qualCount[item.needQual - 1])
                break;
            if (item.mount > mountRank)
                break;
            if (item.wing > wingRank)
                break;
            levelRet = item.level;
        }
        // levelRet stays 0 when the first record fails, so the result is then the level 0 record
        // if one exists, otherwise null.
        return GetTitleByLevel(Mathf.Min(levelRet, maxLevel));
    }
}
