/// <summary>
/// Owns the current level. A plain object, made on first use; the scene's level script ticks the
/// level through OnTimer.
/// </summary>
public class LevelLoader
{
    private static LevelLoader instance;

    public static LevelLoader Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LevelLoader();
            }
            return instance;
        }
    }

    public LevelBase CurLevel { get; private set; }

    private UnityEngine.GameObject go;
    /// <summary>
    /// The loader's object, kept across scenes; level-wide components (the ship loader) go on it.
    /// </summary>
    public UnityEngine.GameObject gameObject
    {
        get
        {
            if (go == null)
            {
                go = new UnityEngine.GameObject("LevelLoader");
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            return go;
        }
    }

    /// <summary>
    /// Pauses the current level's clock, as at the end of a fight.
    /// </summary>
    public void PauseLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.Pause();
        }
    }

    /// <summary>
    /// Makes level the current one; a null level (a failed Create) leaves no current level.
    /// </summary>
    public void CreateLevel(LevelBase level)
    {
        CurLevel = level;
    }

    public void StartLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.Start();
        }
    }

    public void EndLevel()
    {
        if (CurLevel != null)
        {
            CurLevel.End();
        }
    }

    /// <summary>
    /// The end by time out or escape: the level reports its result without a normal finish.
    /// </summary>
    public void SummarizeLevel()
    {
        if (CurLevel != null && CurLevel.IsStart)
        {
            CurLevel.Summarize(null);
        }
    }

    /// <summary>
    /// Leaves the current level; it decides where to go from the leave type.
    /// </summary>
    public void DestroyLevel(LevelBase.LeaveTypes leaveType)
    {
        LevelBase level = CurLevel;
        CurLevel = null;
        if (level != null)
        {
            level.Destroy((int)leaveType);
        }
    }
}
