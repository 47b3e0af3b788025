using UnityEngine;

/// <summary>
/// Static helpers shared by the C# code and Lua (through LuaHelpWrap): device ids, analytics, click
/// guarding.
/// </summary>
public class LuaHelp
{
    private static float lastClickTime = float.NegativeInfinity;

    public static string DeviceID
    {
        get { return PlatformUtils.GetDeviceID(); }
    }

    public static string BundleId
    {
        get { return PlatformUtils.GetBundleId(); }
    }

    /// <summary>Records a launch or game step with the stats server and TalkingData.</summary>
    public static void AddTalkingLog(string name)
    {
        PlatformUtils.AddTalkingLog(name);
    }

    public static void SetTalkingAdEvent(int tag, string ex = "")
    {
        PlatformUtils.SetTalkingAdEvent(tag, ex);
    }

    /// <summary>
    /// True when a click comes within interval seconds of the last accepted one, so the caller ignores
    /// it; otherwise the click is accepted and the time kept.
    /// </summary>
    public static bool CheckQuickClickTime(float interval = 0.5f)
    {
        float now = Time.unscaledTime;
        if (now - lastClickTime < interval)
            return true;
        lastClickTime = now;
        return false;
    }
}
