/*
 * Star cost rows keyed by level, each holding star, gold, min, max and rate values; the data class
 * adds no indexing of its own beyond the TemplateDict base.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemStarCostTemplate : ITemplate<int>
{
    public int level;
    public int star;
    public int gold;
    public int min;
    public int max;
    public int rate;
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
        return this.level;
    }
}

public class ItemStarCostTemplateData : TemplateDict<int, ItemStarCostTemplate>
{

}
