/*
 * Rows keyed by name that map to an asset path; the data class relies entirely on the TemplateDict
 * base.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MiscGameObjectTemplate : ITemplate<string>
{
    public string name;

    [AssetManager.AssetPathAttr]
    public string assetPath;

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
    public string GetKey()
    {
        return this.name;
    }
}

public class MiscGameObjectTemplateData : TemplateDict<string, MiscGameObjectTemplate>
{
    
}
