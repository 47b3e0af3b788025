/// <summary>
/// The states of the melee ship AI, by the AIState ids.
/// </summary>
public enum eMeleeDockType
{
    Idle = AIState.CheckState,
    Runto = AIState.Runto,
    OutOfGreenCircle = AIState.State_IsInGreenRange,
    InnerGreenCircle = AIState.InnerGreenRange,
    InnerBlueCircle = AIState.InnerBlueRange,
}
