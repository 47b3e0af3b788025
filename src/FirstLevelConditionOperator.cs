/// <summary>
/// A comparison of two condition values; the right one may be given as text.
/// </summary>
public abstract class FirstLevelConditionOperator
{
    protected IConditionParam leftParam;
    protected IConditionParam rightParam;

    protected FirstLevelConditionOperator(IConditionParam left, IConditionParam right)
    {
        leftParam = left;
        rightParam = right;
    }

    protected FirstLevelConditionOperator(IConditionParam left, string rightValue)
        : this(left, new ConditionValue(rightValue))
    {
    }

    public abstract bool Check();
}
