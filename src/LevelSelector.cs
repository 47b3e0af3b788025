/// <summary>
/// Knows the level script of the scene in play.
/// </summary>
public static class LevelSelector
{
    public static LevelScriptBase CurLevelScript;
}
