/// <summary>
/// A tip panel shown while an item is pressed: ShowTips opens the named tip view for the item entry,
/// HideTips closes the one that is open. The view shows the item's name and description.
/// </summary>
public class TipsPanel : PanelLogic
{
    public UILabel lblName;
    public UILabel lblDesc;

    private static string shownPanel;
    private static int itemEntry;

    public static void ShowTips(string panelName, int entry)
    {
        HideTips();
        itemEntry = entry;
        shownPanel = panelName;
        UIUtility.ShowPanel(panelName);
    }

    public static void HideTips()
    {
        if (shownPanel == null)
        {
            return;
        }
        UIUtility.HidePanel(shownPanel);
        shownPanel = null;
    }

    protected override void OnOpen()
    {
        ItemTemplate item = TemplateDict<int, ItemTemplate>.GetTemplate(itemEntry);
        if (lblName != null)
        {
            lblName.text = item == null ? string.Empty : item.name;
        }
        if (lblDesc != null)
        {
            lblDesc.text = item == null ? string.Empty : GameLocalization.GetValue(item.desc);
        }
    }
}
