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
    /// The kind of fight the current stage plays.
    /// </summary>
    public static Fight_Mode fightMode = Fight_Mode.PVE;

    /// <summary>
    /// Heroes join one by one (the others wait away from the fight).
    /// </summary>
    public static bool IsHeroJoinSeq = false;

    /// <summary>
    /// The new CJYX stage mode: companions keep closer to the leader.
    /// </summary>
    public static bool IsInNewCJYX = false;

    /// <summary>
    /// The stage runs along x only.
    /// </summary>
    public static bool isXOnly = false;

    public static bool IsXOnly()
    {
        return isXOnly;
    }

    /// <summary>
    /// The "scene" object of the battle scene loaded last.
    /// </summary>
    public static GameObject sceneNode;

    /// <summary>
    /// A scene trigger's actions are running (they may move the units).
    /// </summary>
    public static bool isActionMove = false;
}
