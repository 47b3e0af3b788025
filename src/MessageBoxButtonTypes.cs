/// <summary>
/// The button set of a common message box; Lua passes it as a number, so the values are fixed.
/// </summary>
public enum MessageBoxButtonTypes
{
    OK = 0,
    OKCancel = 1,
    AbortRetryIgnore = 2,
    YesNoCancel = 3,
    YesNo = 4,
    RetryCancel = 5,
}
