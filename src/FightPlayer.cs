/// <summary>
/// One player on a side of a battle, as FightPlayerList holds them.
/// </summary>
public class FightPlayer
{
    /// <summary>
    /// The player's heroes in the fight, in slot order; empty slots are null.
    /// </summary>
    public WarriorCard[] warriors = new WarriorCard[0];
}
