/// <summary>
/// A unit's combat property that buffs and auras change (GameUnit.GetPropModValue/ChangePropModValue).
/// </summary>
public enum PropModField
{
    MaxHp,
    Damage,
    Armor,
    MagicDef,
    Hit,
    Dodge,
    Crit,
    Resist,
    CritDmgRatio,
}
