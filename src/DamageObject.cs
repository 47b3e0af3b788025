/// <summary>
/// A thing in a stage that takes damage (a crate, a barrier) but is no fighter: the companions
/// don't pick it as a target.
/// </summary>
public class DamageObject : GameUnit
{
}
