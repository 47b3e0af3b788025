using UnityEngine;

public enum LevelTypes
{
    None,
    Stage,
    GuideStage,
    TreasureStage,
    ClubStage,
    WorldBoss,
    Tournament,
}

/// <summary>
/// How a level is left; LevelBase.OnDestroy receives it boxed.
/// </summary>
public enum LeaveTypes
{
    Leave,
    Retry,
    RetWBScene,
}

/// <summary>
/// A level in play: its type, start time and pause state. LevelLoader starts, ends, summarizes and
/// destroys it; the subclasses load their scenes in OnStart and leave them in OnDestroy.
/// </summary>
public abstract class LevelBase
{
    protected LevelTypes levelType = LevelTypes.None;

    /// <summary>
    /// Start time in whole seconds and in seconds of game time; pausing moves both forward so the
    /// paused time does not count.
    /// </summary>
    protected int startTime;
    protected float fstartTime;
    private float pauseTime;

    public LevelTypes LevelType
    {
        get { return levelType; }
    }

    public bool IsStart { get; set; }

    public bool IsPaused { get; private set; }

    /// <summary>
    /// Whole seconds since the start, not counting the current pause.
    /// </summary>
    public int ElapsedTime
    {
        get
        {
            float now = IsPaused ? pauseTime : Time.time;
            return Mathf.Max(0, (int)now - startTime);
        }
    }

    /// <summary>
    /// Seconds left to finish the mission; -1 means no limit.
    /// </summary>
    public virtual int missionLeftTime
    {
        get { return -1; }
    }

    public void Start()
    {
        startTime = (int)Time.time;
        fstartTime = Time.time;
        IsPaused = false;
        IsStart = true;
        OnStart();
    }

    public void End()
    {
        if (!IsStart)
        {
            return;
        }
        IsStart = false;
        OnEnd();
    }

    /// <summary>
    /// Ends the level without a normal finish (time out, escape) and lets it report the result.
    /// </summary>
    public void Summarize(object param)
    {
        IsStart = false;
        OnSummarize(param);
    }

    public void Destroy(object param)
    {
        IsStart = false;
        OnDestroy(param);
    }

    public void Pause()
    {
        if (IsPaused)
        {
            return;
        }
        IsPaused = true;
        pauseTime = Time.time;
    }

    public void Resume()
    {
        if (!IsPaused)
        {
            return;
        }
        IsPaused = false;
        float paused = Time.time - pauseTime;
        startTime += (int)paused;
        fstartTime += paused;
    }

    /// <summary>
    /// Called every frame while the level runs and is not paused.
    /// </summary>
    public virtual void OnTimer(float diff)
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnEnd()
    {
    }

    protected virtual void OnSummarize(object param)
    {
    }

    protected virtual void OnDestroy(object param)
    {
    }
}
