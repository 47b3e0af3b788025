/// <summary>
/// How a floating text over a unit moves.
/// </summary>
public enum FloatingTextBehavoir
{
    NORMAL,
    FLY_TOP,
}
