using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen around a scene change: Begin shows the LoadingPanel and starts the load a
/// frame later, End hides it again.
/// </summary>
public class Loading
{
    private static Loading instance;

    public static Loading Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Loading();
            }
            return instance;
        }
    }

    /// <summary>
    /// Shows the loading screen and calls onShown on the next frame, once it is up.
    /// </summary>
    public void Begin(Action onShown)
    {
        LoadingPanel.isLoading = true;
        UIUtility.ShowPanel(UIUtility.LoadingScreen, "LoadingPanel");
        MonoBehaviour host = UIUtility.Current;
        if (host == null)
        {
            host = GameProcedure.Instance();
        }
        if (host == null)
        {
            if (onShown != null)
            {
                onShown();
            }
            return;
        }
        host.StartCoroutine(CallNextFrame(onShown));
    }

    /// <summary>
    /// step is the loader's stage, progress its share done from 0 to 1.
    /// </summary>
    public void SetProgress(int step, float progress)
    {
        if (LoadingPanel.current != null)
        {
            LoadingPanel.current.SetProgress(progress);
        }
    }

    public void SetInfo(string info)
    {
        if (LoadingPanel.current != null)
        {
            LoadingPanel.current.SetInfo(info);
        }
    }

    public void End()
    {
        LoadingPanel.isLoading = false;
        UIUtility.HidePanel(UIUtility.LoadingScreen, "LoadingPanel");
    }

    private IEnumerator CallNextFrame(Action onShown)
    {
        yield return null;
        if (onShown != null)
        {
            onShown();
        }
    }
}
