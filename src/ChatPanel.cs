/// <summary>
/// The chat bar; its contents are driven from Lua.
/// </summary>
public class ChatPanel : PanelLogic
{
    public static void Show()
    {
        UIUtility.ShowPanel((int)MainUIRoot.UILayer.Toolbar, "ChatPanel");
    }
}
