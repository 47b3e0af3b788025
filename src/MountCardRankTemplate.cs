/*
 * Mount card rank rows. While rows are processed, the data class tracks the highest rank in the
 * static maxRank. It parses consume into consumeList through TypeParser with ';' and ','
 * separators, and turns sceneBoxOffset into a Vector3.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MountCardRankTemplate : ITemplate<int>
{
    public int rank;
    [AssetManager.AssetPathAttr]
    public string avatarPath;
    public string sceneBoxOffset;
    public int disMountEffect;
    public int maxHp;
    public int damage;
    public int armor;
    public int crit;
    public int dodge;
    public int maxBlessPoint;
    public int minBlessPoint;
    public string consume;
    [NonSerialized]
    public Vector3 sceneBoxOffsetVector3;
    [NonSerialized]
    public Dictionary<int,int> consumeList = new Dictionary<int,int>();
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

public class MountCardRankTemplateData : TemplateDict<int, MountCardRankTemplate>
{
    /// <summary>
    /// Starts at 0, so rows with negative ranks never change it.
    /// </summary>
    public static int maxRank;

    protected override void OnRowFinished(MountCardRankTemplate template)
    {
        if (maxRank < template.rank)
        {
            maxRank = template.rank;
        }

        template.consumeList = TypeParser.ParseDictionary<int, int>(template.consume, ';', ',');
        // On a parse failure the row is still kept; only a warning naming its rank is logged.
        if (!TypeParser.TryParseVector3(template.sceneBoxOffset, out template.sceneBoxOffsetVector3))
        {
            Debug.LogWarning("Invalid sceneBoxOffset value in MountCardRankTemplate at " + template.rank);
        }
    }
}
