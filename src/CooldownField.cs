using UnityEngine;

/// <summary>
/// A cooldown as the server sends it: the seconds left when it answered, counting down from the
/// moment it arrived. JSON: {"seconds":120}.
/// </summary>
public class CooldownField
{
    private int leftSeconds;
    private float receivedAt = Time.realtimeSinceStartup;

    /// <summary>
    /// Seconds still left, never below 0.
    /// </summary>
    public int seconds
    {
        get
        {
            return Mathf.Max(0, Mathf.CeilToInt(leftSeconds - (Time.realtimeSinceStartup - receivedAt)));
        }
        set
        {
            leftSeconds = value;
            receivedAt = Time.realtimeSinceStartup;
        }
    }
}
