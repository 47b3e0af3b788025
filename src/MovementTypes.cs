/// <summary>
/// How a unit moves: on foot, or sailing (Hanghai), where a ship turns while it keeps way on.
/// </summary>
public enum MovementTypes
{
    Normal = 0,
    Hanghai = 1,
    /// <summary>
    /// Moved by the server's messages (another player's unit in a network fight).
    /// </summary>
    NetNormal = 2,
}
