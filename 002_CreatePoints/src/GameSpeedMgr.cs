using UnityEngine;

/// <summary>
/// The speed of game time.
/// </summary>
public static class GameSpeedMgr
{
    /// <summary>
    /// Back to normal speed.
    /// </summary>
    public static void ClearSpeed()
    {
        Time.timeScale = 1f;
    }
}
