/// <summary>
/// Kill count of creatures of one entry.
/// </summary>
public class ObjectiveKillMonsterByIdParam
{
    public int monsterId;
    public int count = 1;
}
