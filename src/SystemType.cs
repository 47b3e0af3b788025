/// <summary>
/// A feature that opens at a player level: SystemRequestTemplate.system.
/// </summary>
public enum SystemType
{
    Mount = 1,
    Wing = 2,
    Tournament = 3,
    Club = 4,
    TreasureStage = 5,
    ExpStage = 6,
    GoldStage = 7,
    WorldBoss = 8,
    Relic = 9,
}
