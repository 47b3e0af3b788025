/// <summary>
/// The unit a wing tower's traps act for: it carries the tower's team, so the traps' effects are
/// credited to it and hit the tower's enemies.
/// </summary>
public class WingTowerTrapDummy : GameUnit
{
}
