/// <summary>
/// A boss as the fight panel shows it: its creature and the hp last shown.
/// </summary>
public class BossCreature
{
    public Creature creature;
    public int index;
    public float shownHp;
    public float shownMaxHp;

    public BossCreature(Creature creature, int index)
    {
        this.creature = creature;
        this.index = index;
    }

    /// <summary>
    /// Takes the creature's hp for the bar.
    /// </summary>
    public void CheckUpdate()
    {
        if (creature != null)
        {
            shownHp = creature.hp;
            shownMaxHp = creature.maxHp;
        }
    }
}
