/*
 * Mount card training rows. As rows are processed, the data class keeps the highest rank in the
 * static maxRank and parses trainConsume into an ordered list of integer pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MountCardTrainTemplate : ITemplate<int>
{
    public int rank;
    public int maxHp;
    public int maxHpPerStar;
    public int damage;
    public int damagePerStar;
    public int armor;
    public int armorPerStar;
    public int crit;
    public int critPerStar;
    public int dodge;
    public int dodgePerStar;
    public string trainConsume;
    [NonSerialized]
    public List<KeyValuePair<int, int>> trainConsumeList;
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
        return this.rank;
    }
}

public class MountCardTrainTemplateData : TemplateDict<int, MountCardTrainTemplate>
{
    /// <summary>
    /// Starts at 0 and rises to the largest rank processed.
    /// </summary>
    public static int maxRank;

    protected override void OnRowFinished(MountCardTrainTemplate template)
    {
        if (maxRank < template.rank)
        {
            maxRank = template.rank;
        }

        template.trainConsumeList = new List<KeyValuePair<int, int>>();
        // Expects "id,count;id,count", so "101,5;102,3" becomes [(101,5), (102,3)]. An empty
        // piece, such as from empty text or a trailing ';', makes int.Parse throw. A piece without
        // a comma fails on pair[1].
        string[] pairTexts = template.trainConsume.Split(';');
        foreach (string pairText in pairTexts)
        {
            string[] pair = pairText.Split(',');
            template.trainConsumeList.Add(new KeyValuePair<int, int>(int.Parse(pair[0]), int.Parse(pair[1])));
        }
    }
}
