/*
 * Declares a stage type record keyed by stageType, carrying title, icon, stamina, reward and
 * challenge count and cooldown values, with an empty TemplateDict subclass.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class StageTypeTemplate : ITemplate<int>
{
    public int stageType;
    public string title;
    public string description;
    [AssetManager.AssetPathAttr]
    public string iconPath;
    public int needStamina;
    public int rewardPExp;
    public int challengeCount;
    public int challengeCD;
    public void Init()
    {

    }
    public int GetKey()
    {
        return stageType;
    }
}

public class StageTypeTemplateData : TemplateDict<int, StageTypeTemplate>
{
}
