/*
 * Defines a scheduled scene record keyed by entry. Its Init parses Award into rewardMap, using ';'
 * and ',' as separators, then drops every entry whose value is zero or negative.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class SystemSceneTimeTemplate : ITemplate<int>
{
    public int entry;
    public string timeInDay;
    public string weekDays;
    public string dayInYear;
    public string dec;
    public string Award;
    public string name;
    [NonSerialized]
    public Dictionary<int, int> rewardMap;
    public void Init()
    {
        rewardMap = TypeParser.ParseDictionary<int, int>(Award, ';', ',');
        // Keys are collected first and removed in a second loop because a Dictionary cannot be
        // changed while its Keys are being enumerated.
        List<int> keyToRemove = new List<int>();
        foreach (int key in rewardMap.Keys)
        {
            if (rewardMap[key] <= 0)
            {
                keyToRemove.Add(key);
            }
        }
        foreach (int key in keyToRemove)
        {
            rewardMap.Remove(key);
        }
    }
    public int GetKey()
    {
        return entry;
    }
}

public class SystemSceneTimeTemplateData : TemplateDict<int, SystemSceneTimeTemplate>
{

}
