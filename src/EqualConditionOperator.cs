/*
 * Equality condition: Check holds only when the left parameter's CompareTo against the right side,
 * which is either a parameter or a string value, returns zero.
 */
using System;

/// <summary>
/// ==比较条件操作符
/// </summary>
public class EqualConditionOperator : FirstLevelConditionOperator
{
    public EqualConditionOperator(IConditionParam left, IConditionParam right)
        :base(left, right)
    {

    }
    public EqualConditionOperator(IConditionParam left, string rightValue)
        :base(left, rightValue)
    {
    }

    public override bool Check()
    {
        return leftParam.CompareTo(rightParam) == 0;
    }
}
