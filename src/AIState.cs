/// <summary>
/// The state ids of the ship AIs. The dock-type enums of the melee and ranged AIs take the same
/// values, so the shared states switch by these ids.
/// </summary>
public class AIState
{
    public const int CheckState = 0;
    public const int Runto = 1;
    /// <summary>
    /// Out of the green ring: the ship closes in.
    /// </summary>
    public const int State_IsInGreenRange = 2;
    public const int ChaseState = 3;
    public const int SpellState = 4;
    public const int TurnState = 5;
    public const int TurnSideState = 6;
    public const int CallStayed = 7;
    public const int InnerGreenRange = 31;
    public const int InnerBlueRange = 32;
}
