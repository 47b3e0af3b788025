/// <summary>
/// The UI root's screen numbers, as given to UIUtility.ShowPanel(int, string).
/// </summary>
public static class MainUIRoot
{
    public enum UILayer
    {
        Main = 0,
        Toolbar = 1,
    }
}
