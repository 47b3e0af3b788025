using UnityEngine;

/// <summary>
/// The launch screen's texts and bars: step, version, release and download progress, errors.
/// </summary>
public class UpdatePanel : MonoBehaviour
{
    public UILabel lblInfo;
    public UILabel lblVersion;
    public UILabel lblError;
    public UISlider progressBar;

    public void SetLocalText(string text)
    {
        Debug.Log("[Launch] " + text);
        if (lblInfo != null)
            lblInfo.text = text;
    }

    public void SetVersion(string version)
    {
        if (lblVersion != null)
            lblVersion.text = version;
    }

    /// <summary>
    /// Release progress: the share of files done, the bar's value and the file name.
    /// </summary>
    public void SetProgress(float sub, float main, string msg)
    {
        if (lblInfo != null)
            lblInfo.text = msg;
        if (progressBar != null)
            progressBar.value = sub;
    }

    public void SetDownloadProgress(float main, float sub)
    {
        if (progressBar != null)
            progressBar.value = main;
    }

    public void ShowError(string msg)
    {
        Debug.LogWarning("[Launch] " + msg);
        if (lblError != null)
            lblError.text = msg;
    }
}
