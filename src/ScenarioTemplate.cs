/*
 * Scenario rows keyed by entry that map to a scenario asset and a name; the data class relies
 * entirely on the TemplateDict base.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ScenarioTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string scenarioAsset;
    public string name;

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

public class ScenarioTemplateData : TemplateDict<int, ScenarioTemplate>
{

}
