/*
 * Passive skill rows tying a card and skill to a level, a quality gate and a waken flag.
 * OnRowFinished fills two static indexes. matchEntryTemplate maps a row entry to its row.
 * matchSkillTemplate maps a skill id to skill and then to a list of rows, where the skill id is
 * the card plus AWAKE_BEGIN for waken rows, so waken and normal skills of one card stay apart. The
 * static queries read these to find a maximum level, the best level allowed by a quality or star,
 * or the row at an exact level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
[GameDataSet.ConfigStructAttr]
public class PassiveSkillTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int skill;
    public int level;
    public int quality;
    public int isWaken;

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

    public bool IsWaken()
    {
        // Only the value 1 counts as waken; any other number is treated as not waken.
        return isWaken == 1;
    }
}

public class PassiveSkillTemplateData : TemplateDict<int, PassiveSkillTemplate>
{
    private const int AWAKE_BEGIN = 90000000;
    /// <summary>
    /// Skill id, then skill, then every row in load order, duplicates included.
    /// </summary>
    private static Dictionary<int, Dictionary<int, List<PassiveSkillTemplate>>> matchSkillTemplate = new Dictionary<int, Dictionary<int, List<PassiveSkillTemplate>>>();
    private static Dictionary<int, PassiveSkillTemplate> matchEntryTemplate = new Dictionary<int, PassiveSkillTemplate>();

    /// <summary>
    /// 获取技能需要的Id，觉醒技能会在原先的Id的基础上加上一个偏移值
    /// </summary>
    public static int GetSkillWakenId( int entry, bool isWaken )
    {   
        // Example: card 1001 maps to 1001 + 90000000 = 90001001 when waken, and stays 1001
        // otherwise.
        return isWaken ?( entry + AWAKE_BEGIN ): entry;
    }

    protected override void OnRowFinished(PassiveSkillTemplate template)
    {
        base.OnRowFinished(template);

        // For a duplicate entry the first row processed wins in this index, while both still go
        // into the skill lists.
        if (!matchEntryTemplate.ContainsKey(template.entry))
        {
            matchEntryTemplate.Add(template.entry, template);
        }

        int skillId = GetSkillWakenId(template.card, template.IsWaken());

        Dictionary<int, List<PassiveSkillTemplate>> subSkillTemplate = null;
        matchSkillTemplate.TryGetValue(skillId, out subSkillTemplate);
        if (subSkillTemplate == null)
        {
            subSkillTemplate = new Dictionary<int, List<PassiveSkillTemplate>>();
            matchSkillTemplate.Add(skillId, subSkillTemplate);
        }

        List<PassiveSkillTemplate> subPassiveTemplate = null;
        subSkillTemplate.TryGetValue(template.skill, out subPassiveTemplate);
        if (subPassiveTemplate == null)
        {
            subPassiveTemplate = new List<PassiveSkillTemplate>();
            subSkillTemplate.Add(template.skill, subPassiveTemplate);
        }
        subPassiveTemplate.Add(template);
    }

    /// <summary>
    /// Finds the row by entry, then the rows sharing its card and skill, and returns true when its
    /// level is at least their highest. Example: levels 1, 2, 3 and a row at level 3 give true. An
    /// unknown entry or an empty list gives false.
    /// </summary>
    public static bool IsMaxSkillLevel(int skillEntry, bool isWaken)
    {
        bool retVal = false;
        PassiveSkillTemplate queryTemplate = QueryPassiveSkill(skillEntry);
        if (queryTemplate == null)
        {
            return retVal;
        }

        // Picks the list with the isWaken argument, not the row's own IsWaken flag.
        int skillId = GetSkillWakenId(queryTemplate.card, isWaken);

        Dictionary<int, List<PassiveSkillTemplate>> subSkillTemplate = null;
        matchSkillTemplate.TryGetValue(skillId, out subSkillTemplate);
        if(subSkillTemplate == null || subSkillTemplate.Count <= 0)
        {
            return retVal;
        }
        List<PassiveSkillTemplate> subPassiveTemplate = null;
        subSkillTemplate.TryGetValue(queryTemplate.skill, out subPassiveTemplate);
        if (subPassiveTemplate == null || subPassiveTemplate.Count <= 0)
        {
            return retVal;
        }
        PassiveSkillTemplate maxLevelTemplate = null;
        foreach (PassiveSkillTemplate template in subPassiveTemplate)
        {
            if (maxLevelTemplate == null)
                maxLevelTemplate = template;
            else if (template.level > maxLevelTemplate.level)
                maxLevelTemplate = template;
        }

        return queryTemplate.level >= maxLevelTemplate.level;
    }

    /// <summary>
    /// For each skill of the card, picks the highest-level row whose quality is at most the given
    /// quality; skills with no such row are left out. Example: rows (quality 1, level 1), (2, 2),
    /// (4, 3) with quality 3 give level 2.
    /// </summary>
    public static Dictionary<int, int> GetPassiveSkillListByQuality(int entry, int quality, bool isWaken )
    {
        Dictionary<int, int> retList = new Dictionary<int, int>();
        
        Dictionary<int, List<PassiveSkillTemplate>> subSkillTemplate = null;
        int skillId = GetSkillWakenId(entry, isWaken);
        matchSkillTemplate.TryGetValue(skillId, out subSkillTemplate);
        if (subSkillTemplate == null || subSkillTemplate.Count <= 0)
        {
            return retList;
        }

        foreach (List<PassiveSkillTemplate> subList in subSkillTemplate.Values)
        {
            PassiveSkillTemplate chooseTemplate = null;
            foreach (PassiveSkillTemplate template in subList)
            {
                if (template.quality > quality)
                {
                    continue;
                }

                if (chooseTemplate == null || chooseTemplate.level < template.level)
                {
                    chooseTemplate = template;
                }
            }

            // Each inner list holds only rows whose skill equals its key, so every skill is added
            // at most once.
            if (chooseTemplate == null || retList.ContainsKey(chooseTemplate.skill))
            {
                continue;
            }
            retList.Add(chooseTemplate.skill, chooseTemplate.level);
        }

        return retList;
    }

    // 根据雇佣兵的星级获得某个技能等级
    public static Dictionary<int, int> GetMercenaryTalentListByStar(int entry, int star, bool isWaken)
    {
        Dictionary<int, int> retList = new Dictionary<int, int>();

        Dictionary<int, List<PassiveSkillTemplate>> subSkillTemplate = null;
        int skillId = GetSkillWakenId(entry, isWaken);
        matchSkillTemplate.TryGetValue(skillId, out subSkillTemplate);
        if (subSkillTemplate == null || subSkillTemplate.Count <= 0)
        {
            return retList;
        }

        foreach (List<PassiveSkillTemplate> subList in subSkillTemplate.Values)
        {
            PassiveSkillTemplate chooseTemplate = null;
            foreach (PassiveSkillTemplate template in subList)
            {
                if (template.quality > star)
                {
                    continue;
                }

                if (chooseTemplate == null || chooseTemplate.level < template.level)
                {
                    chooseTemplate = template;
                }
            }

            if (chooseTemplate == null || retList.ContainsKey(chooseTemplate.skill))
            {
                continue;
            }
            retList.Add(chooseTemplate.skill, chooseTemplate.level);
        }

        return retList;
    }

 
    /// <summary>
    /// Like GetPassiveSkillListByQuality, but returns rows, and a skill with no qualifying row
    /// still appears, holding the first row of its list.
    /// </summary>
    public static Dictionary<int, PassiveSkillTemplate> GetPassiveSkillList(int entry, int quality, bool isWaken)
    {
        Dictionary<int, PassiveSkillTemplate> retList = new Dictionary<int, PassiveSkillTemplate>();

        Dictionary<int, List<PassiveSkillTemplate>> subSkillTemplate = null;
        int skillId = GetSkillWakenId(entry, isWaken);
        matchSkillTemplate.TryGetValue(skillId, out subSkillTemplate);
        if (subSkillTemplate == null || subSkillTemplate.Count <= 0)
        {
            return retList;
        }

        foreach (List<PassiveSkillTemplate> subList in subSkillTemplate.Values)
        {
            PassiveSkillTemplate chooseTemplate = null;
            foreach (PassiveSkillTemplate template in subList)
            {
                // If the first row is above the quality it is held as a placeholder, and a later
                // qualifying row replaces it only when its level is higher. Example: (quality 5,
                // level 1) then (quality 1, level 2) with quality 2 ends on the second row.
                if (chooseTemplate == null && template.quality > quality)
                {
                    chooseTemplate = template;
                    continue;
                }
                if (template.quality > quality)
                {
                    continue;
                }

                if (chooseTemplate == null || chooseTemplate.level < template.level)
                {
                    chooseTemplate = template;
                }
            }

            if (chooseTemplate == null || retList.ContainsKey(chooseTemplate.skill))
            {
                continue;
            }
            retList.Add(chooseTemplate.skill, chooseTemplate);
        }

        return retList;
    }

    /// <summary>
    /// Looks up the card's skill list, then the rows of skill entry.
    /// </summary>
    public static PassiveSkillTemplate GetPassiveSkill(int card, int entry, int level, bool isWaken)
    {
        Dictionary<int, List<PassiveSkillTemplate>> subSkillTemplate = null;
        int skillId = GetSkillWakenId(card, isWaken);
        matchSkillTemplate.TryGetValue(skillId, out subSkillTemplate);
        if (subSkillTemplate == null || subSkillTemplate.Count <= 0)
        {
            return null;
        }

        List<PassiveSkillTemplate> subList = null;
        subSkillTemplate.TryGetValue(entry, out subList);
        if (subList == null || subList.Count <= 0)
        {
            return null;
        }

        // Returns the first row in load order with exactly this level, or null when none matches.
        foreach (PassiveSkillTemplate template in subList)
        {
            if (template.level != level)
            {
                continue;
            }
            return template;
        }
        return null;
    }

    /// <summary>
    /// Returns the first row processed for this entry, or null.
    /// </summary>
    public static PassiveSkillTemplate QueryPassiveSkill(int skillEntry)
    {
        PassiveSkillTemplate ret = null;
        matchEntryTemplate.TryGetValue(skillEntry, out ret);
        return ret;
    }
}
