/// <summary>
/// A line of spoken tip shown for a few seconds.
/// </summary>
public class VoiceoverLablePanel : PanelLogic
{
    public static string text;

    public static void ShowForSeconds(string value, float seconds = 3f)
    {
        text = value;
    }
}
