/*
 * Declares a name-keyed UI texture record with an asset path; WarriorCardTemplate resolves its job
 * and card icons through these records.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class UITextureTemplate : ITemplate<string>
{
    public string name;
    [AssetManager.AssetPathAttr]
    public string assetPath;
    public string description;
    public void Init()
    {

    }
    public string GetKey()
    {
        return name;
    }
}

public class UITextureTemplateData : TemplateDict<string, UITextureTemplate>
{

}
