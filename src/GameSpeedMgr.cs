using UnityEngine;

/// <summary>
/// The speed of game time.
/// </summary>
public static class GameSpeedMgr
{
    /// <summary>
    /// Sets the speed of game time for layer.
    /// </summary>
    public static void SetSpeed(GameSpeedLayer layer, float speed)
    {
        Time.timeScale = speed;
    }

    /// <summary>
    /// Back to normal speed.
    /// </summary>
    public static void ClearSpeed()
    {
        Time.timeScale = 1f;
    }
}
