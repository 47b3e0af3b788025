/// <summary>
/// One hit a unit takes: who dealt it and how much. Listeners of the hit may lower dmgAmount
/// before it is taken.
/// </summary>
public class GetDamageEventParam
{
    public GameUnit attacker;
    public float dmgAmount;
}
