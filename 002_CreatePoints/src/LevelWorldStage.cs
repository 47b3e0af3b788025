/// <summary>
/// A stage played from the world map; Lua leaves it (OnQuitWorldStage).
/// </summary>
public class LevelWorldStage : LevelBase
{
    public static LevelWorldStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelWorldStage; }
    }
}
