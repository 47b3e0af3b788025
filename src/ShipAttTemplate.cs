/*
 * Ship attribute rows keyed by Entry, holding combat stats; as each row is processed, the data
 * class records its Entry once in the static allEntrys list.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ShipAttTemplate : ITemplate<int>
{
    public int Entry;
    public float Durable;
    public float Atk;
    public float Hit;
    public float Dod;
    public float Cri;
    public float CriHurd;
    public float CriWit;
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
        return this.Entry;
    }
}

public class ShipAttTemplateData : TemplateDict<int, ShipAttTemplate>
{
    /// <summary>
    /// Each Entry appears once, in first-seen order, because rows whose Entry is already present
    /// are skipped.
    /// </summary>
    public static List<int> allEntrys = new List<int>();

    protected override void OnRowFinished(ShipAttTemplate template)
    {
        if (allEntrys.Contains(template.Entry))
            return;
        else
            allEntrys.Add(template.Entry);
    }
}
