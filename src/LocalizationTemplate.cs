/*
 * Text rows keyed by their string key, each carrying a zh_CN string; the data class relies
 * entirely on the TemplateDict base.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class LocalizationTemplate : ITemplate<string>
{
    public string key = string.Empty;

    public string zh_CN = string.Empty;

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
        return this.key;
    }
}

public class LocalizationTemplateData : TemplateDict<string, LocalizationTemplate>
{

}
