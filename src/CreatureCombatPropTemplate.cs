/*
 * A configuration row of a creature's combat figures, keyed by entry through GetKey, and the
 * dictionary type that holds such rows; LuaHelp reads maxHp from it to give a creature's health.
 */
using System;

/// <summary>
/// The combat stats of a creature.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class CreatureCombatPropTemplate : ITemplate<int>
{
    public int entry;
    public float maxHp;
    public float damage;
    public float armor;
    public float magicdef;
    public float hit;
    public float dodge;
    public float crit;
    public float resist;
    public float critDmgRatio;
    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}

/// <summary>
/// Holds the rows by the key GetKey returns.
/// </summary>
public class CreatureCombatPropTemplateData : TemplateDict<int, CreatureCombatPropTemplate>
{
}
