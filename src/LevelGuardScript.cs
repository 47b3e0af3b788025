/// <summary>
/// The script of a guard stage. A tower-defence (TD) stage ends through CallTDFinish with its
/// result instead of the usual quit.
/// </summary>
public class LevelGuardScript : LevelScript
{
    public bool isTDStage;

    /// <summary>The result CallTDFinish was given.</summary>
    public bool isTDWin { get; private set; }

    public void CallTDFinish(bool win)
    {
        isTDWin = win;
        LevelLoader.Instance.EndLevel();
    }
}
