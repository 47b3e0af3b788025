using UnityEngine;

/// <summary>
/// The loading screen's view: the scene's title, description and picture, an info line and the
/// progress bar. Loading opens and closes it.
/// </summary>
public class LoadingPanel : PanelLogic
{
    /// <summary>True from Loading.Begin to Loading.End.</summary>
    public static bool isLoading;

    /// <summary>The review-look background that LoginPanel.ShowCheckBgStyle shows; none is set here.</summary>
    public static Texture iosLoadingBg;

    /// <summary>The open loading screen, null while it is hidden.</summary>
    public static LoadingPanel current;

    public UILabel lblTitle;
    public UILabel lblDescription;
    public UILabel lblInfo;
    public UISlider progressBar;
    public UITexture texBackground;

    protected override void OnOpen()
    {
        current = this;
        if (lblTitle != null)
        {
            lblTitle.text = Scene.title;
        }
        if (lblDescription != null)
        {
            lblDescription.text = Scene.description;
        }
        if (texBackground != null && !string.IsNullOrEmpty(Scene.loadingpic))
        {
            texBackground.MainTexture = new TextureEx(Scene.loadingpic);
        }
        SetInfo(string.Empty);
        SetProgress(0f);
    }

    protected override void OnClose()
    {
        if (current == this)
        {
            current = null;
        }
    }

    public void SetProgress(float progress)
    {
        if (progressBar != null)
        {
            progressBar.value = progress;
        }
    }

    public void SetInfo(string info)
    {
        if (lblInfo != null)
        {
            lblInfo.text = info;
        }
    }
}
