/*
 * Defines a serializable ship record keyed by ShipId, and a TemplateDict subclass whose
 * OnRowFinished override collects each distinct ShipId into the static allEntrys list, skipping
 * ids already present.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ShipBaseTemplate : ITemplate<int>
{
    public int ShipId;
    public string Name;
    public string Des;
    public int Avatar;
    public string AI;
    public int Type;
    public int Quality;
    public int Cabin;
    public void Init()
    {

    }
    public int GetKey()
    {
        return ShipId;
    }
}

public class ShipBaseTemplateData : TemplateDict<int, ShipBaseTemplate>
{
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(ShipBaseTemplate template)
    {
        if (allEntrys.Contains(template.ShipId))
            return;
        allEntrys.Add(template.ShipId);
    }
}
