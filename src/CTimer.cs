using UnityEngine;

/// <summary>
/// A game-time timer. StartUp(0) never times out.
/// </summary>
public class CTimer
{
    private float startTime;
    private float duration;
    private bool active;

    public void StartUp(float seconds)
    {
        startTime = Time.time;
        duration = seconds;
        active = true;
    }

    public bool IsActive()
    {
        return active;
    }

    /// <summary>
    /// Started and not yet timed out.
    /// </summary>
    public bool isTiming
    {
        get { return active && !IsTimeOut(); }
    }

    public bool IsTimeOut()
    {
        return active && duration > 0f && Time.time - startTime >= duration;
    }

    /// <summary>
    /// When the period is over, starts the next one from its end and returns true.
    /// </summary>
    public bool ToNextTime()
    {
        if (!IsTimeOut())
            return false;
        startTime += duration;
        return true;
    }

    public void Clear()
    {
        active = false;
    }
}
