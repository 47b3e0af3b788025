/// <summary>
/// The tutorial's fight panel.
/// </summary>
public class GuideStageFightPanel : PanelLogic
{
    public static void Show()
    {
        UIUtility.ShowPanel("GuideStageFightPanel");
    }
}
