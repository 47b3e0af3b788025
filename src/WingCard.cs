using System.Collections.Generic;

/// <summary>
/// The player's wing, as wing/getInfo sends it: rank, level and blessPoint. The rank row gives the
/// level needed to advance and the bless point range; the level row gives the upgrade cost.
/// </summary>
public class WingCard
{
    private int _rank;
    private int _level;
    private WingCardRankTemplate rankTemplate;
    private WingCardLevelTemplate levelTemplate;

    public IncrField blessPoint { get; set; }

    public WingCard()
    {
        blessPoint = new IncrField();
    }

    /// <summary>
    /// Setting it looks up the rank row again.
    /// </summary>
    public int rank
    {
        get { return _rank; }
        set
        {
            _rank = value;
            rankTemplate = TemplateDict<int, WingCardRankTemplate>.GetTemplate(value);
        }
    }

    /// <summary>
    /// Setting it looks up the level row again.
    /// </summary>
    public int level
    {
        get { return _level; }
        set
        {
            _level = value;
            levelTemplate = TemplateDict<int, WingCardLevelTemplate>.GetTemplate(value);
        }
    }

    /// <summary>
    /// Below the top rank and at the level this rank needs; false while the rank has no row.
    /// </summary>
    public bool isNextRankReady
    {
        get { return rankTemplate != null && rank < WingCardRankTemplateData.maxRank && level >= rankTemplate.needLevel; }
    }

    public int maxBlessPoint
    {
        get { return rankTemplate != null ? rankTemplate.maxBlessPoint : 0; }
    }

    public int minBlessPoint
    {
        get { return rankTemplate != null ? rankTemplate.minBlessPoint : 0; }
    }

    /// <summary>
    /// Item id and count pairs the next level costs; empty while the level has no row.
    /// </summary>
    public List<KeyValuePair<int, int>> upgradeConsumeList
    {
        get { return levelTemplate != null ? levelTemplate.consumeList : new List<KeyValuePair<int, int>>(); }
    }
}
