/// <summary>
/// The stat a ValidProperty shows.
/// </summary>
public enum PropertyType
{
    /// <summary>
    /// The members have no explicit values, so each member's number is its position from 0 (Type_HP
    /// is 0, Type_Damage is 1); inserting or reordering members shifts the numbers of all later
    /// ones.
    /// </summary>
    Type_HP,
    Type_Damage,
    Type_Armor,
    Type_Critical,
    Type_Hit,
    Type_FinaldmgUp,
    Type_FinaldmgDown,
    Type_CritDmg,
    Type_Dodge,
    Type_Speed,
    Type_Rage,
    Type_FightTime,
    Type_Cooldown,
    Type_hpRechange,
    Type_hpStolen,
    Type_dmgUp,
    Type_dmgDown,
    Type_ArmorDec,
    Type_Resist,
    Type_PhysicDef,
    Type_MagicDef,
    Type_StormDefence,
    Type_StrategyDefence,
    Type_NaturalDefence,
    Type_CareerDefDec,
}
