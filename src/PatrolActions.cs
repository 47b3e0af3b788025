/// <summary>
/// What a patroller does at a patrol point.
/// </summary>
public enum PatrolActions
{
    None,
    Wait,
}
