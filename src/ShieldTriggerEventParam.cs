/// <summary>
/// A hit on its way to a shielded unit: a shield may lower dmgAmount before the unit takes it.
/// </summary>
public class ShieldTriggerEventParam
{
    public GameUnit source;
    public float dmgAmount;
}
