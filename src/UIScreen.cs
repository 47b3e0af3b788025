using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One numbered screen under the UI root pivot. It hands out panel depths: higher screens and
/// layers draw above lower ones, and each new panel above the ones opened before it.
/// </summary>
public class UIScreen : MonoBehaviour
{
    public int handle;

    private readonly Dictionary<int, int> lastDepth = new Dictionary<int, int>();

    /// <summary>
    /// The depth for the next panel of the layer, e.g. screen 1, layer 2: 1201, 1202, ...
    /// </summary>
    public int CalcPanelDepth(int panelLayer)
    {
        int last;
        lastDepth.TryGetValue(panelLayer, out last);
        last = last % 99 + 1;
        lastDepth[panelLayer] = last;
        return handle * 1000 + panelLayer * 100 + last;
    }

    public void ResetDepth()
    {
        lastDepth.Clear();
    }
}
