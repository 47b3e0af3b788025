/// <summary>
/// The friend boss's rule in its second phase.
/// </summary>
public class FriendBossSpellCastRule2 : DefaultSpellCastRule
{
}
