using System;

/// <summary>
/// One wing rank: the wing level needed before it can advance, and the bless point range the
/// advance chance is measured in.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class WingCardRankTemplate : ITemplate<int>
{
    public int rank;
    public int needLevel;
    public int minBlessPoint;
    public int maxBlessPoint;
    public void Init()
    {
    }
    public int GetKey()
    {
        return rank;
    }
}

/// <summary>
/// Tracks the highest rank.
/// </summary>
public class WingCardRankTemplateData : TemplateDict<int, WingCardRankTemplate>
{
    public static int maxRank;

    protected override void OnRowFinished(WingCardRankTemplate template)
    {
        if (maxRank < template.rank)
            maxRank = template.rank;
    }
}
