/// <summary>
/// The kind of objective the hero on auto goes for.
/// </summary>
public enum AutoObjectiveTypes
{
    Normal,
}
