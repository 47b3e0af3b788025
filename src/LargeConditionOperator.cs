/// <summary>
/// Greater-than condition: Check holds only when the left parameter's CompareTo against the right
/// side, which is either a parameter or a string, is positive.
/// </summary>
public class LargeConditionOperator : FirstLevelConditionOperator
{
    public LargeConditionOperator(IConditionParam left, IConditionParam right)
        :base(left, right)
    {

    }
    public LargeConditionOperator(IConditionParam left, string rightValue)
        :base(left, rightValue)
    {
    }

    public override bool Check()
    {
        return leftParam.CompareTo(rightParam) > 0;
    }
}
