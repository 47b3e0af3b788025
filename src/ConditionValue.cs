using System;
using System.Globalization;

/// <summary>
/// A condition's value given as text: numbers compare by value, other text by ordinal order. A
/// value that changes (a player's level) overrides Value.
/// </summary>
public class ConditionValue : IConditionParam
{
    private readonly string value;

    public ConditionValue(string value)
    {
        this.value = value;
    }

    public virtual string Value
    {
        get { return value; }
    }

    public int CompareTo(IConditionParam other)
    {
        ConditionValue right = other as ConditionValue;
        if (right == null)
        {
            return other == null ? 1 : -other.CompareTo(this);
        }
        double a, b;
        if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out a) && double.TryParse(right.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
        {
            return a.CompareTo(b);
        }
        return Math.Sign(string.CompareOrdinal(Value, right.Value));
    }
}
