/// <summary>
/// Creature settings of the stages.
/// </summary>
public static class EnemyConfig
{
    /// <summary>
    /// CreatureTemplate.rank values; 3 (invincible) and 4 (building) are the machine units'.
    /// </summary>
    public enum Fuben_RANKTYPE
    {
        FUBEN_RANKTYPE_NORMAL = 1,
        FUBEN_RANKTYPE_ELITE = 2,
        FUBEN_RANKTYPE_BOSS = 5,
    }
}
