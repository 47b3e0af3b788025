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
    /// Creates the default panel on start; owners that create their panel later turn it off, and a
    /// panel asked for before start replaces the default.
    /// </summary>
    public bool autoCreateHudPanel = true;

    /// <summary>
    /// Where the panel shows, from the target's position.
    /// </summary>
    public Vector3 hudOffset = new Vector3(0f, 2f, 0f);

    void Start()
    {
        if (autoCreateHudPanel && !string.IsNullOrEmpty(defaultHudPanelName))
        {
            CreateHudPanel(defaultHudPanelName, (int)HudLayout.POPUP);
        }
    }

    public Vector3 GetHudWorldPosition()
    {
        return transform.position + hudOffset;
    }

    public Vector3 offset
    {
        get { return hudOffset; }
        set { hudOffset = value; }
    }

    /// <summary>The panel's object once loaded, else null.</summary>
    public GameObject hudObj
    {
        get { return hudPanel == null ? null : hudPanel.gameObject; }
    }
    /// <summary>
    /// The unit this target belongs to, when it is one.
    /// </summary>
    public GameUnit gameunit;

    /// <summary>
    /// Replaces the current panel with the one named panelName, put on the UI screen layer.
    /// </summary>
    public void CreateHudPanel(string panelName, int layer = (int)HudLayout.POPUP, object param = null, object userData = null)
    {
        autoCreateHudPanel = false;
        // param, when given, replaces hudPanelParam; userData is the caller's and not read here.
        if (param != null)
        {
            hudPanelParam = param;
        }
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

            GameObject panelObject = (GameObject)Instantiate(asset);
            HudPanelLogic panel = panelObject.GetComponent<HudPanelLogic>();
            if (panel == null)
            {
                panel = panelObject.AddComponent<HudPanelLogic>();
            }
            panel.hudTarget = this;
            hudPanel = panel;
            // Without a parameter the panel shows the owner: the unit or the scene object.
            if (hudPanelParam == null)
            {
                hudPanelParam = (object)GetComponentInParent<GameUnit>() ?? GetComponentInParent<Doodad>();
            }
            Transform screen = UIUtility.GetScreenTransform(layer);
            if (screen != null)
            {
                panelObject.transform.AttachTo(screen, false);
                panel.uiCamera = NGUITools.FindCameraForLayer(screen.gameObject.layer);
            }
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
