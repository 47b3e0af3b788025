using System.Collections.Generic;

/// <summary>
/// The stack of open full panels. Pushing a panel hides the one below it and popping shows that
/// one again; those hides and shows are passive, so the panels' own Push/Pop calls skip them.
/// The joystick is shown or hidden again by its rules, which count the panels.
/// </summary>
public static class PanelStack
{
    private static readonly List<PanelLogic> panels = new List<PanelLogic>();

    /// <summary>The live panels on the stack; destroyed ones drop out.</summary>
    public static int Count
    {
        get
        {
            panels.RemoveAll(p => p == null);
            return panels.Count;
        }
    }

    /// <summary>
    /// keepBelow leaves the panel below open, for a panel that covers only part of it.
    /// </summary>
    public static void PushPanel(PanelLogic panel, bool passiveCall, bool keepBelow)
    {
        if (passiveCall || panel == null)
        {
            return;
        }
        panels.Remove(panel);
        PanelLogic below = Top();
        panels.Add(panel);
        if (below != null && !keepBelow && below.currentScreen != null)
        {
            UIUtility.Hide(below.currentScreen.handle, below.panelName, true);
        }
        KofJoystickEvent.SetVisible(KofJoystickEvent.IsCanShow());
    }

    public static void PopPanel(PanelLogic panel, bool passiveCall, bool keepBelow)
    {
        if (passiveCall || panel == null)
        {
            return;
        }
        bool wasTop = Top() == panel;
        panels.Remove(panel);
        PanelLogic below = Top();
        if (wasTop && below != null && !keepBelow && below.currentScreen != null)
        {
            UIUtility.Show(below.currentScreen.handle, below.panelName, true);
        }
        KofJoystickEvent.SetVisible(KofJoystickEvent.IsCanShow());
    }

    public static void Clear()
    {
        panels.Clear();
    }

    private static PanelLogic Top()
    {
        panels.RemoveAll(p => p == null);
        return panels.Count > 0 ? panels[panels.Count - 1] : null;
    }
}
