using UnityEngine;

/// <summary>
/// Base of the panels that UIUtility opens by name; it calls OnOpen when the panel is shown and
/// OnClose when it is hidden.
/// </summary>
public class PanelLogic : MonoBehaviour
{
    /// <summary>The depth band of the panel within its screen.</summary>
    public int panelLayer;

    /// <summary>The name the panel was shown by.</summary>
    public string panelName { get; internal set; }

    /// <summary>The screen the panel is on.</summary>
    public UIScreen currentScreen { get; internal set; }

    /// <summary>True while OnOpen or OnClose runs because the panel stack shows or hides the panel.</summary>
    public bool passiveCall { get; private set; }

    protected virtual void OnOpen()
    {
    }

    protected virtual void OnClose()
    {
    }

    /// <summary>
    /// Hides the panel through UIUtility, so OnClose runs.
    /// </summary>
    public virtual void OnClickClose()
    {
        if (currentScreen != null)
        {
            UIUtility.HidePanel(currentScreen.handle, panelName);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    internal void Open(bool passive)
    {
        passiveCall = passive;
        try
        {
            OnOpen();
        }
        finally
        {
            passiveCall = false;
        }
    }

    internal void Close(bool passive)
    {
        passiveCall = passive;
        try
        {
            OnClose();
        }
        finally
        {
            passiveCall = false;
        }
    }
}
