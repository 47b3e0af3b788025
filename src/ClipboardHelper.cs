/// <summary>
/// The clipboard off device: a value kept in this process.
/// </summary>
public static class ClipboardHelper
{
    public static string clipBoard = string.Empty;
}
