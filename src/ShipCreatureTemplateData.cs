/*
 * Defines a ship creature record keyed by Entry, whose Init splits the ';'-separated SkillLv text
 * into the SkillLvArray ints. A TemplateDict subclass gathers each distinct Entry into the static
 * allEntrys list in the order first seen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ShipCreatureTemplate : ITemplate<int>
{
    public int Entry;
    public string name;
    public int ShipId;
    public int ShipLv;
    public int CaptainId;
    public string SkillLv;
    [NonSerialized]
    public int[] SkillLvArray;
    public int CombatPropId;
    public void Init()
    {
        SkillLvArray = TypeParser.ParseArray<int>(SkillLv, ';');
    }
    public int GetKey()
    {
        return Entry;
    }
}

public class ShipCreatureTemplateData : TemplateDict<int, ShipCreatureTemplate>
{
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(ShipCreatureTemplate template)
    {
        if (allEntrys.Contains(template.Entry))
            return;
        allEntrys.Add(template.Entry);
    }
}
