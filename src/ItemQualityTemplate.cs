/*
 * A configuration row, keyed by entry through GetKey, of the stat bonuses for one item quality,
 * plus the dictionary type that stores the rows; Init does no setup, so rows are used as loaded.
 */
using System;

/// <summary>
/// The stats an item gives at one quality.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemQualityTemplate : ITemplate<int>
{
    public int entry;
    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float critDmgRatio;
    public float dodge;
    public float speed;
    public float ragePoint;
    public float hpSteal;
    public float hpRechange;
    public float cooldown;
    public float dmgPower;
    public float dmgReduction;
    public float armorReduction;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}

public class ItemQualityTemplateData : TemplateDict<int, ItemQualityTemplate>
{
}
