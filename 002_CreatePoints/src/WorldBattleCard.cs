/// <summary>
/// The player's state in the world battle.
/// </summary>
public class WorldBattleCard
{
}
