/// <summary>
/// A value a condition operator compares: negative, zero or positive as it is less than, equal to
/// or greater than the other.
/// </summary>
public interface IConditionParam
{
    int CompareTo(IConditionParam other);
}
