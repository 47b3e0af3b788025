/// <summary>
/// The heroes' rule in a friend-boss fight: any ready spell, the ultimate one included.
/// </summary>
public class WarriorFriendBossAutoSpellRule : SpellCastRuleBase
{
    public override int SelectAutoSpell(GameUnit unit)
    {
        for (int i = 0; i < unit.normalSpells.Count; ++i)
        {
            if (unit.normalSpells[i] != null && !unit.normalSpells[i].IsCooling())
            {
                return i;
            }
        }
        return -1;
    }
}
