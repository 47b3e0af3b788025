/// <summary>
/// The spell rule of the friend boss.
/// </summary>
public class FriendBossSpellCastRule : DefaultSpellCastRule
{
}
