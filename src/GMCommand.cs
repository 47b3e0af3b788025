/// <summary>
/// The GM (debug) commands. GameSetting.Init calls Init at launch; this build has no GM commands to
/// set up.
/// </summary>
public static class GMCommand
{
    public static void Init()
    {
    }
}
