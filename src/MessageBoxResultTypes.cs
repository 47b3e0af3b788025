/// <summary>
/// The button that closed a message box; None when it was closed another way. Lua gets it as a
/// number, so the values are fixed.
/// </summary>
public enum MessageBoxResultTypes
{
    None = 0,
    OK = 1,
    Cancel = 2,
    Abort = 3,
    Retry = 4,
    Ignore = 5,
    Yes = 6,
    No = 7,
    Pay = 8,
    Join = 9,
    Open = 10,
    GoClub = 11,
    GoBag = 12,
    Custom1 = 13,
}
