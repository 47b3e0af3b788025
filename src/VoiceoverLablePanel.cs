using UnityEngine;

/// <summary>
/// A line of spoken tip shown for a few seconds.
/// </summary>
public class VoiceoverLablePanel : PanelLogic
{
    public static string text;
    static float hideTime;

    public UILabel lblText;

    /// <summary>
    /// The panel may still be loading: it shows the line once open and hides itself when the time
    /// is up.
    /// </summary>
    public static void ShowForSeconds(string value, float seconds = 3f)
    {
        text = value;
        hideTime = Time.time + seconds;
    }

    void Update()
    {
        lblText.text = text;
        if (Time.time >= hideTime)
        {
            UIUtility.HidePanel("VoiceoverLablePanel");
        }
    }
}
