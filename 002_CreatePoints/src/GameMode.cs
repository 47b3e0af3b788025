using UnityEngine;

/// <summary>
/// Game-wide play state.
/// </summary>
public static class GameMode
{
    /// <summary>
    /// A scripted action (cut scene) is playing.
    /// </summary>
    public static bool isActionPlay = false;

    /// <summary>
    /// The "scene" object of the battle scene loaded last.
    /// </summary>
    public static GameObject sceneNode;
}
