/// <summary>
/// The companions' order: fight freely, or keep to the leader.
/// </summary>
public enum PET_BATTLE_OP
{
    FIGHT,
    FOLLOW,
}
