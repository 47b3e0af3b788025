/// <summary>
/// The captain a ship card carries.
/// </summary>
public class CaptainCard
{
    public int entry;
    public ShipCard shipCard;

    private CaptainBaseTemplate _template;
    /// <summary>
    /// Looked up by entry on first read and kept once found.
    /// </summary>
    public CaptainBaseTemplate template
    {
        get { return _template ?? (_template = TemplateDict<int, CaptainBaseTemplate>.GetTemplate(entry)); }
    }
}
