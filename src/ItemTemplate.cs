/*
 * Item rows plus a type index. Init splits the comma-separated hdesc and hyperlink text into
 * arrays, which GetHDesc and GetHLink read with index guards. It also turns useCost and useReward
 * into maps through TypeParser. ItemTemplateData indexes each processed row by mainType and then
 * subType in a static map, so a type pair resolves to the last row loaded for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemTemplate : ITemplate<int>
{
    /// <summary>
    /// Kinds of item in mainType: SHOW items are hero cards (subType is the card entry, effect the
    /// stars), RIDE items are mounts, MATERIAL items feed upgrades.
    /// </summary>
    public enum MainType
    {
        SHOW = 3,
        RIDE = 4,
        MATERIAL = 5,
    }

    /// <summary>
    /// Material kinds in subType: LAND materials are fragments.
    /// </summary>
    public enum SubType
    {
        LAND = 1,
    }

    public int entry;
    public string name;
    [AssetManager.AssetPathAttr]
    public string icon;
    public int mainType;
    public int subType;
    public int effect;
    public int quality;
    public string desc;
    public string getway;
    public int bagType;
    public int price;

    /// <summary>
    /// The default is empty, but Init still produces a one-element array from it, since splitting
    /// an empty string yields a single empty piece.
    /// </summary>
    public string hdesc = string.Empty;
    public string hyperlink = string.Empty;
    [System.NonSerialized]
    public string[] hdescArray = new string[0];
    [System.NonSerialized]
    public int[] hlinkArray = new int[0];
    public int useType;
    public string useCost;
    public string useReward;

    [System.NonSerialized]
    public Dictionary<int, int> useCostMap;
    [System.NonSerialized]
    public Dictionary<int, int> useRewardMap;

    /// <summary>
    /// An out-of-range index gives an empty string rather than throwing.
    /// </summary>
    public string GetHDesc(int index)
    {
        if (index < 0 || index >= hdescArray.Length)
        {
            return string.Empty;
        }
        return hdescArray[index];
    }

    /// <summary>
    /// An out-of-range index gives 0 rather than throwing.
    /// </summary>
    public int GetHLink(int index)
    {
        if (index < 0 || index >= hlinkArray.Length)
        {
            return 0;
        }
        return hlinkArray[index];
    }

    /// <summary>
    /// 实现ITemplate接口的方法
    /// </summary>
    public void Init()
    {
        string[] hdescArray = this.hdesc.Split(',');
        this.hdescArray = new string[hdescArray.Length];
        for (int i = 0; i < hdescArray.Length; ++i)
        {
            this.hdescArray[i] = hdescArray[i];
        }
        string[] hlinkArray = this.hyperlink.Split(',');
        this.hlinkArray = new int[hlinkArray.Length];
        for (int i = 0; i < hlinkArray.Length; ++i)
        {
            // Empty pieces become 0, so "3,,5" becomes [3, 0, 5]; a non-numeric piece makes
            // Convert.ToInt32 throw.
            this.hlinkArray[i] = string.IsNullOrEmpty(hlinkArray[i]) ? 0 : Convert.ToInt32(hlinkArray[i]);
        }
        useCostMap = TypeParser.ParseDictionary<int, int>(this.useCost, new char[2] { ';', ',' });
        useRewardMap = TypeParser.ParseDictionary<int, int>(this.useReward, new char[2] { ';', ',' });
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

public class ItemTemplateData : TemplateDict<int, ItemTemplate>
{
    /// <summary>
    /// Outer key is mainType, inner key is subType; the value is the row last processed for that
    /// pair.
    /// </summary>
    private static Dictionary<int, Dictionary<int, ItemTemplate>> matchTemplate = new Dictionary<int, Dictionary<int, ItemTemplate>>();
    protected override void OnRowFinished(ItemTemplate template)
    {
        base.OnRowFinished(template);
        Dictionary<int, ItemTemplate> subTemplate = null;
        matchTemplate.TryGetValue(template.mainType, out subTemplate);
        if (subTemplate == null)
        {
            subTemplate = new Dictionary<int, ItemTemplate>();
            matchTemplate.Add(template.mainType, subTemplate);
        }

        // A repeated mainType and subType pair overwrites instead of letting Add throw.
        if (subTemplate.ContainsKey(template.subType))
        {
            subTemplate[template.subType] = template;
        }
        else
        {
            subTemplate.Add(template.subType, template);
        }
    }

    /// <summary>
    /// Returns the stored inner map itself, not a copy, or null when the main type has no rows.
    /// </summary>
    public static Dictionary<int, ItemTemplate> GetItemByType(int main)
    {
        Dictionary<int, ItemTemplate> subMap = null;
        matchTemplate.TryGetValue(main, out subMap);
        return subMap;
    }

    /// <summary>
    /// Null when either the main type or the subtype is absent.
    /// </summary>
    public static ItemTemplate GetItemByType(int main, int sub)
    {
        Dictionary<int, ItemTemplate> subMap = null;
        matchTemplate.TryGetValue(main, out subMap);
        if (subMap == null)
        {
            return null;
        }
        ItemTemplate ret = null;
        subMap.TryGetValue(sub, out ret);
        return ret;
    }
}
