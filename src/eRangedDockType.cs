/// <summary>
/// The states of the ranged ship AI, by the AIState ids.
/// </summary>
public enum eRangedDockType
{
    Idle = AIState.CheckState,
    Runto = AIState.Runto,
    OutOfGreenCircle = AIState.State_IsInGreenRange,
    InnerGreenCircle = AIState.InnerGreenRange,
    InnerBlueCircle = AIState.InnerBlueRange,
}
