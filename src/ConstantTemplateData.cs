using System;
using System.Globalization;

/// <summary>
/// A named game constant: a number, or a ','-separated list of integers.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class ConstantTemplate : ITemplate<string>
{
    public string key = string.Empty;
    public string value = string.Empty;
    public void Init()
    {
    }
    public string GetKey()
    {
        return key;
    }
}

public class ConstantTemplateData : TemplateDict<string, ConstantTemplate>
{
    /// <summary>
    /// The constant as a number; 0 when it is missing or not a number.
    /// </summary>
    public static float GetValue(string key)
    {
        ConstantTemplate template = GetTemplate(key);
        float ret;
        if (template == null || !float.TryParse(template.value, NumberStyles.Float, CultureInfo.InvariantCulture, out ret))
            return 0f;
        return ret;
    }

    /// <summary>
    /// The constant as a list, "1,10,20" giving {1,10,20}; null when it is missing.
    /// </summary>
    public static int[] GetTable(string key)
    {
        ConstantTemplate template = GetTemplate(key);
        if (template == null)
            return null;
        return TypeParser.ParseArray<int>(template.value, ',');
    }
}
