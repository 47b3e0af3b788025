using System;
using System.Collections.Generic;

/// <summary>
/// The stats a hero card gets at one star.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class WarriorStarPropTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int star;
    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float critDmgRatio;
    public float dodge;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}

/// <summary>
/// Indexes the star rows by card and star and tracks the highest star of any card.
/// </summary>
public class WarriorStarPropTemplateData : TemplateDict<int, WarriorStarPropTemplate>
{
    /// <summary>
    /// Highest star in the table; 0 until rows load.
    /// </summary>
    public static int warriorMaxStar = 0;

    private static Dictionary<int, Dictionary<int, WarriorStarPropTemplate>> matchPropTemplate = new Dictionary<int, Dictionary<int, WarriorStarPropTemplate>>();

    protected override void OnRowFinished(WarriorStarPropTemplate template)
    {
        base.OnRowFinished(template);

        if (template.star > warriorMaxStar)
            warriorMaxStar = template.star;

        Dictionary<int, WarriorStarPropTemplate> match = null;
        if (!matchPropTemplate.TryGetValue(template.card, out match))
        {
            match = new Dictionary<int, WarriorStarPropTemplate>();
            matchPropTemplate.Add(template.card, match);
        }
        match[template.star] = template;
    }

    /// <summary>
    /// The row of that card and star, or null.
    /// </summary>
    public static WarriorStarPropTemplate GetProperty(int card, int star)
    {
        Dictionary<int, WarriorStarPropTemplate> match = null;
        if (!matchPropTemplate.TryGetValue(card, out match))
            return null;
        WarriorStarPropTemplate ret = null;
        match.TryGetValue(star, out ret);
        return ret;
    }
}
