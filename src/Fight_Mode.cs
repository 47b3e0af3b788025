/// <summary>
/// The kind of fight in play.
/// </summary>
public enum Fight_Mode
{
    PVE,
    PVP,
    SEAPVE,
}
