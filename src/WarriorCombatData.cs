/// <summary>
/// A hero's combat stats for one fight, from its card.
/// </summary>
public class WarriorCombatData : GameUnitCombatData
{
}
