/*
 * Declares a UI effect record keyed by entry that holds one asset path, with an empty TemplateDict
 * subclass.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class UIEffectTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string assetPath;
    public void Init()
    {

    }
    public int GetKey()
    {
        return entry;
    }
}

public class UIEffectTemplateData : TemplateDict<int, UIEffectTemplate>
{

}
