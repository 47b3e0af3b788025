using UnityEngine;

/// <summary>
/// A counter as the server sends it: the value when it answered, growing by incr every interval
/// seconds from the moment it arrived, up to max (0 = no cap). With interval 0 it does not grow,
/// as for daily counts and flags. JSON: {"value":3,"incr":1,"interval":600,"max":10}.
/// </summary>
public class IncrField
{
    public int incr;
    public int interval;
    public int max;
    private int baseValue;
    private float baseTime = Time.realtimeSinceStartup;

    /// <summary>
    /// Setting it restarts the growth from the new value. Growth stops at max; a value already at
    /// or above max stays as it is.
    /// </summary>
    public int value
    {
        get
        {
            if (interval <= 0 || incr == 0)
                return baseValue;
            long steps = (long)((Time.realtimeSinceStartup - baseTime) / interval);
            long grown = baseValue + steps * incr;
            if (max > 0 && baseValue < max && grown > max)
                grown = max;
            return (int)grown;
        }
        set
        {
            baseValue = value;
            baseTime = Time.realtimeSinceStartup;
        }
    }
}
