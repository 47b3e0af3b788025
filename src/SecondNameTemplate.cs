/*
 * Second-name rows. The data class records each distinct entry in allEntrys as rows are processed,
 * and GetRandomSecondName picks a random recorded entry. If the lookup returns null, it draws
 * again up to three more times.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class SecondNameTemplate : ITemplate<int>
{
    public int     entry;
    public string secondName;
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

public class SecondNameTemplateData : TemplateDict<int, SecondNameTemplate>
{
    public static List<int> allEntrys = new List<int>();

    protected override void OnRowFinished(SecondNameTemplate template)
    {
        if (allEntrys.Contains(template.entry))
            return;
        else
            allEntrys.Add(template.entry);
    }

    public static string GetRandomSecondName()
    {
        // The integer Random.Range excludes its upper bound, so the index is always valid; with an
        // empty list, allEntrys[0] throws.
        int rand = UnityEngine.Random.Range(0, allEntrys.Count);
        SecondNameTemplate template = SecondNameTemplateData.GetTemplate(allEntrys[rand]);

        // 防止随到id没有名字。最多随3次，应该能随到
        for (int i = 0; i < 3; i++)
        {
            if (template != null)
                break;

            rand = UnityEngine.Random.Range(0, allEntrys.Count);
            template = SecondNameTemplateData.GetTemplate(allEntrys[rand]);
        }
        // If all four draws returned null, template is null at this point.
        return template.secondName;
    }
}
