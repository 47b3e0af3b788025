/*
 * Monster rows keyed by entry, holding monster, avatar and icon asset paths plus a name and
 * description; the data class relies entirely on the TemplateDict base.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MonsterTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string monsterAsset;
    [AssetManager.AssetPathAttr]
    public string avatarAsset;

    [AssetManager.AssetPathAttr]
    public string iconAsset;

    public string name;

    public string description;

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

public class MonsterTemplateData : TemplateDict<int, MonsterTemplate>
{

}
