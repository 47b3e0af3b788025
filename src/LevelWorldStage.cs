/// <summary>
/// A stage played from the world map; Lua leaves it (OnQuitWorldStage).
/// </summary>
public class LevelWorldStage : LevelStage
{
    public LevelWorldStage(int stageEntry, StageTemplate stageTemplate)
        : base(stageEntry, 0, null, stageTemplate)
    {
    }

    public static new LevelWorldStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelWorldStage; }
    }

    /// <summary>
    /// Returns null for an entry with no StageTemplate row.
    /// </summary>
    public static LevelWorldStage Create(int stageEntry)
    {
        LevelStage stage = LevelStage.Create(stageEntry, 0, null);
        return stage == null ? null : new LevelWorldStage(stageEntry, stage.template);
    }
}
