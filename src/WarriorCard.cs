using System.Collections.Generic;

/// <summary>
/// A hero card the player owns. The server sends entry, level, quality and stars; the player and
/// the final stats are set on the client. The stats are the quality row's values grown by its
/// per-level gains, plus the star row's, plus the owner's mount, then raised by the team bonus as
/// percentages.
/// </summary>
public class WarriorCard
{
    public int entry;
    public int level;
    public int quality;
    public int stars;

    /// <summary>
    /// The stats from the last BuildProperty; null before.
    /// </summary>
    public Property finalProperty;

    private int _fightPower;

    public PlayerBase player { get; set; }

    private int _pid;

    /// <summary>
    /// The unit id the card's warrior takes in a fight; one per card.
    /// </summary>
    public int pid
    {
        get
        {
            if (_pid == 0)
            {
                _pid = GameUnit.NewPid();
            }
            return _pid;
        }
    }

    /// <summary>
    /// Ids above 0 name a card; 0 and below mark an empty slot.
    /// </summary>
    public static bool IsValidId(int id)
    {
        return id > 0;
    }

    public WarriorCardTemplate template
    {
        get { return TemplateDict<int, WarriorCardTemplate>.GetTemplate(entry); }
    }

    /// <summary>
    /// The hero's icon at the card's quality; null without a template row.
    /// </summary>
    public TextureEx warriorIcon
    {
        get { return template == null ? null : new TextureEx(template.GetWarriorIcon(quality)); }
    }

    /// <summary>
    /// The card is its owner's captain: the first of the owner's team.
    /// </summary>
    public bool isCaptain
    {
        get { return player != null && player.warriorCaptain == entry; }
    }

    /// <summary>
    /// The final stats weighted by the constant table's power factors; 0 before BuildProperty.
    /// </summary>
    public int fightPower
    {
        get { return _fightPower; }
    }

    /// <summary>
    /// Rebuilds with the bonus of the owner's full team.
    /// </summary>
    public void BuildProperty()
    {
        BuildProperty(GetTeamAddition(null));
    }

    public void BuildProperty(Property teamAddition)
    {
        Property prop = new Property();

        WarriorQualityTemplate qualityTemplate = WarriorQualityTemplateData.GetProperty(entry, quality);
        Property qualityProp = Property.OutputProperty(qualityTemplate);
        if (qualityProp != null)
        {
            int grownLevels = level > 1 ? level - 1 : 0;
            qualityProp.maxHP += qualityTemplate.maxHpGain * grownLevels;
            qualityProp.damage += qualityTemplate.damageGain * grownLevels;
            qualityProp.armor += qualityTemplate.armorGain * grownLevels;
            qualityProp.crit += qualityTemplate.critGain * grownLevels;
            qualityProp.critDmgRatio += qualityTemplate.critDmgRatioGain * grownLevels;
            qualityProp.dodge += qualityTemplate.dodgeGain * grownLevels;
            prop += qualityProp;
        }

        Property starProp = Property.OutputProperty(WarriorStarPropTemplateData.GetProperty(entry, stars));
        if (starProp != null)
        {
            prop += starProp;
        }

        MountCard mount = player == null ? null : player.mountCard;
        if (mount != null)
        {
            prop.maxHP += mount.maxHp + mount.maxHpTrained;
            prop.damage += mount.damage + mount.damageTrained;
            prop.armor += mount.armor + mount.armorTrained;
            prop.crit += mount.crit + mount.critTrained;
            prop.dodge += mount.dodge + mount.dodgeTrained;
        }

        if (teamAddition != null)
        {
            prop *= teamAddition;
        }

        finalProperty = prop.trimProperty();
        finalProperty.entry = entry;
        _fightPower = CalculateFightPower(finalProperty);
    }

    /// <summary>
    /// The team bonus this card gets in team (the owner's full team when null), as percentages:
    /// the level, star and quality rows the team qualifies for, added up. A card outside the team
    /// or without an owner gets none.
    /// </summary>
    public Property GetTeamAddition(List<WarriorCard> team)
    {
        Property addition = new Property();
        if (player == null)
            return addition;
        if (team == null)
            team = player.fullTeam;
        if (team == null || !team.Contains(this))
            return addition;

        List<int> levels = new List<int>();
        foreach (WarriorCard card in team)
        {
            if (card != null)
                levels.Add(card.level);
        }

        AddTeamAddition(addition, TeamAdditionTemplateData.QueryAddition(AddType.Level, levels));
        AddTeamAddition(addition, TeamAdditionTemplateData.GetAddition(AddType.Star, player.GetTeamStarNumber(team)));
        AddTeamAddition(addition, TeamAdditionTemplateData.GetAddition(AddType.Quality, player.GetTeamQualityNumber(team)));
        return addition;
    }

    private static void AddTeamAddition(Property addition, TeamAdditionTemplate template)
    {
        if (template == null)
            return;
        addition.maxHP += template.maxHp;
        addition.damage += template.damage;
        addition.armor += template.armor;
        addition.crit += template.crit;
        addition.dodge += template.dodge;
        addition.critDmgRatio += template.critDmgRatio;
        addition.dmgPower += template.dmgPower;
        addition.dmgReduction += template.dmgReduction;
    }

    private static int CalculateFightPower(Property prop)
    {
        Property rate = Property.PowerRateProperty();
        float power = prop.maxHP * rate.maxHP
            + prop.damage * rate.damage
            + prop.armor * rate.armor
            + prop.crit * rate.crit
            + prop.dodge * rate.dodge
            + prop.speed * rate.speed
            + prop.critDmgRatio * rate.critDmgRatio
            + prop.ragePoint * rate.ragePoint
            + prop.hpRechange * rate.hpRechange
            + prop.hpSteal * rate.hpSteal
            + prop.dmgPower * rate.dmgPower
            + prop.dmgReduction * rate.dmgReduction
            + prop.armorReduction * rate.armorReduction
            + prop.cooldown * rate.cooldown;
        return (int)power;
    }
}
