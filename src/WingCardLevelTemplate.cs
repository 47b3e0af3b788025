using System;
using System.Collections.Generic;

/// <summary>
/// One wing level and the items that upgrading from it consumes.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class WingCardLevelTemplate : ITemplate<int>
{
    public int level;
    /// <summary>
    /// "id,count;id,count"; pairs keep their order, and a repeated id keeps its last count.
    /// </summary>
    public string consume = string.Empty;
    [NonSerialized]
    public List<KeyValuePair<int, int>> consumeList = new List<KeyValuePair<int, int>>();
    public void Init()
    {
        consumeList = new List<KeyValuePair<int, int>>();
        foreach (var pair in TypeParser.ParseDictionary<int, int>(consume, ';', ','))
            consumeList.Add(pair);
    }
    public int GetKey()
    {
        return level;
    }
}

/// <summary>
/// Tracks the highest level.
/// </summary>
public class WingCardLevelTemplateData : TemplateDict<int, WingCardLevelTemplate>
{
    public static int maxLevel;

    protected override void OnRowFinished(WingCardLevelTemplate template)
    {
        if (maxLevel < template.level)
            maxLevel = template.level;
    }
}
