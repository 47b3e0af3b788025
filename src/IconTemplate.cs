/*
 * A configuration row keyed by entry holding one icon asset path, and the dictionary type for its
 * rows.
 */
using System;

/// <summary>
/// A player head icon.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class IconTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string iconPath;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}

public class IconTemplateData : TemplateDict<int, IconTemplate>
{
}
