/// <summary>
/// Takes an animator's root-motion callback from UnitOnAnimatorMove on the model.
/// </summary>
public interface IAnimatorMove
{
    void OnAnimatorMove();
}
