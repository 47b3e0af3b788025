/// <summary>
/// The sides of a fight, as GameUnit.team: the player's side and the creatures.
/// </summary>
public enum CombatUnitTeams
{
    Self = 0,
    Creature = 1,
}
