/// <summary>
/// Touch control of a warrior.
/// </summary>
public static class ControllerUtility
{
    /// <summary>
    /// The touch-control state a controller keeps between frames.
    /// </summary>
    public struct WarriorControlState
    {
    }
}
