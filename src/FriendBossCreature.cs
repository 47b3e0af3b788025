/// <summary>
/// The boss of a friend-boss fight.
/// </summary>
public class FriendBossCreature : Creature
{
}
