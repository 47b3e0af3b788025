using UnityEngine;

/// <summary>
/// Shared looks of the UI.
/// </summary>
public static class UIHelper
{
    /// <summary>
    /// The colour of a server's name and status in the server list: green when open, yellow when
    /// busy, red when full or in maintenance, grey when not open yet.
    /// </summary>
    public static Color GetServerStatusColor(GameConfig.ServerStatus status)
    {
        switch (status)
        {
            case GameConfig.ServerStatus.Normal:
                return Color.green;
            case GameConfig.ServerStatus.Busy:
                return Color.yellow;
            case GameConfig.ServerStatus.Full:
            case GameConfig.ServerStatus.Maintain:
                return Color.red;
            case GameConfig.ServerStatus.NotOpen:
                return Color.gray;
            default:
                return Color.white;
        }
    }
}
