/*
 * Rows mapping an entry to a Lua asset path; as each row is processed, the data class records its
 * entry once in the static allEntrys list.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class LuaAssetTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string path;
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
}

public class LuaAssetTemplateData : TemplateDict<int, LuaAssetTemplate>
{
    public static List<int> allEntrys = new List<int>();

    protected override void OnRowFinished(LuaAssetTemplate template)
    {
        // List.Contains scans the whole list, so each entry is stored once in first-seen order.
        if (allEntrys.Contains(template.entry))
            return;
        else
            allEntrys.Add(template.entry);
    }    
}
