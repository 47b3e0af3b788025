using UnityEngine;

/// <summary>
/// HUD layers for panels over world objects.
/// </summary>
public enum HudLayout
{
    POPUP,
}

/// <summary>
/// Marks an object that carries a HUD panel (name plate, building marker). CreateHudPanel loads the
/// named panel and binds it to this target; hudPanelParam is what the panel shows (the owner).
/// </summary>
public class HudTarget : MonoBehaviour
{
    public string defaultHudPanelName = string.Empty;
    public object hudPanelParam;
    public HudPanelLogic hudPanel;

    /// <summary>
    /// Replaces the current panel with the one named panelName. layer is the UI layer the panel
    /// belongs to; the panel is not put under a UI layer yet.
    /// </summary>
    public void CreateHudPanel(string panelName, int layer)
    {
        AssetLoader.Load(panelName, delegate(UnityEngine.Object asset)
        {
            if (asset == null)
            {
                Debug.LogWarning("Can't load hud panel " + panelName);
                return;
            }
            // The target may be gone by the time the panel has loaded.
            if (this == null)
            {
                return;
            }

            if (hudPanel != null)
            {
                Destroy(hudPanel.gameObject);
            }

            GameObject obj = (GameObject)Instantiate(asset);
            HudPanelLogic panel = obj.GetComponent<HudPanelLogic>();
            if (panel == null)
            {
                panel = obj.AddComponent<HudPanelLogic>();
            }
            panel.hudTarget = this;
            hudPanel = panel;
        });
    }

    void OnDestroy()
    {
        if (hudPanel != null)
        {
            Destroy(hudPanel.gameObject);
        }
    }
}
