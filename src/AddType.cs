/// <summary>
/// The kind of team bonus: TeamAdditionTemplate.mainType.
/// </summary>
public enum AddType
{
    Level = 1,
    Star = 2,
    Quality = 3,
}
