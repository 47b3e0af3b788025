/// <summary>
/// Less-than condition: Check holds only when the left parameter's CompareTo against the right
/// side, which is either a parameter or a string, is negative.
/// </summary>
public class LessConditionOperator : FirstLevelConditionOperator
{
    public LessConditionOperator(IConditionParam left, IConditionParam right)
        :base(left, right)
    {

    }
    public LessConditionOperator(IConditionParam left, string rightValue)
        :base(left, rightValue)
    {
    }

    public override bool Check()
    {
        return leftParam.CompareTo(rightParam) < 0;
    }
}
