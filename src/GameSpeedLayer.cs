/// <summary>
/// Who sets the game speed.
/// </summary>
public enum GameSpeedLayer
{
    System,
}
