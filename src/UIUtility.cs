using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI root's manager, on the _UIRoot prefab. Panels are views loaded by name through
/// AssetLoader and placed on numbered screens under the root pivot; a screen handle and a panel
/// name identify a panel. Hidden panels are kept and reopened; Reset destroys all but the system
/// panels that Init loads.
/// </summary>
public class UIUtility : MonoBehaviour
{
    /// <summary>The screen that ShowPanel(name) uses; CityScript finds the ToolbarPanel there.</summary>
    const int DefaultScreen = (int)MainUIRoot.UILayer.Toolbar;
    const int MessageBoxScreen = 4;
    internal const int LoadingScreen = 5;

    private class PanelEntry
    {
        public int screen;
        public string name;
        public GameObject gameObject;
        public PanelLogic logic;
        public bool showing;
        public bool loading;
        public bool persistent;
    }

    private static UIUtility instance;

    /// <summary>The UI root, which also runs the UI's coroutines.</summary>
    internal static UIUtility Current
    {
        get { return instance; }
    }

    /// <summary>The node panels and the update panel hang under: the child "RootPivot".</summary>
    public GameObject rootPivotInstance;

    private readonly List<PanelEntry> entries = new List<PanelEntry>();
    private readonly Dictionary<int, UIScreen> screens = new Dictionary<int, UIScreen>();
    private bool initStarted;
    private int initPending;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        if (rootPivotInstance == null)
        {
            Transform pivot = transform.Find("RootPivot");
            if (pivot == null)
            {
                pivot = new GameObject("RootPivot").transform;
                pivot.gameObject.layer = gameObject.layer;
                pivot.AttachTo(transform, true);
            }
            rootPivotInstance = pivot.gameObject;
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Loads the system panels: the message box, which stays open, and the loading screen, kept
    /// hidden until Loading.Begin.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            Debug.LogError("UIUtility.Init: there is no UI root.");
            return;
        }
        if (instance.initStarted)
        {
            return;
        }
        instance.initStarted = true;
        instance.LoadSystemPanel(MessageBoxScreen, "MessageBoxPanel", true);
        instance.LoadSystemPanel(LoadingScreen, "LoadingPanel", false);
    }

    /// <summary>
    /// True once every system panel has loaded or failed to load.
    /// </summary>
    public static bool IsInitFinished()
    {
        return instance != null && instance.initStarted && instance.initPending == 0;
    }

    /// <summary>
    /// Closes and destroys every panel except the system panels; loads still running are dropped.
    /// </summary>
    public static void Reset()
    {
        if (instance == null)
        {
            return;
        }
        foreach (PanelEntry entry in instance.entries.ToArray())
        {
            if (entry.persistent)
            {
                continue;
            }
            instance.entries.Remove(entry);
            if (entry.gameObject != null)
            {
                if (entry.showing)
                {
                    entry.showing = false;
                    entry.logic.Close(false);
                }
                Destroy(entry.gameObject);
            }
        }
        foreach (UIScreen screen in instance.screens.Values)
        {
            screen.ResetDepth();
        }
    }

    /// <summary>
    /// Destroys the UI effects: the children of the root pivot's "UIEffect" node.
    /// </summary>
    public static void ClearEffect()
    {
        if (instance == null)
        {
            return;
        }
        Transform effects = instance.rootPivotInstance.transform.Find("UIEffect");
        if (effects == null)
        {
            return;
        }
        foreach (Transform child in effects)
        {
            Destroy(child.gameObject);
        }
    }

    public static void ShowPanel(string panelName)
    {
        ShowPanel(DefaultScreen, panelName);
    }

    /// <summary>
    /// Opens the panel on the screen: a loaded panel opens at once, otherwise when its view has
    /// loaded. Showing an open panel does nothing.
    /// </summary>
    public static void ShowPanel(int screenHandle, string panelName)
    {
        Show(screenHandle, panelName, false);
    }

    public static void HidePanel(string panelName)
    {
        HidePanel(DefaultScreen, panelName);
    }

    /// <summary>
    /// Calls the panel's OnClose and hides it; a panel still loading stays hidden when it arrives.
    /// </summary>
    public static void HidePanel(int screenHandle, string panelName)
    {
        Hide(screenHandle, panelName, false);
    }

    /// <summary>
    /// The numbered screen's node, made on first use; null without a UI root.
    /// </summary>
    public static Transform GetScreenTransform(int screenHandle)
    {
        return instance == null ? null : instance.GetScreen(screenHandle).transform;
    }

    public static bool IsPanelShowing(string panelName)
    {
        return IsPanelShowing(DefaultScreen, panelName);
    }

    /// <summary>
    /// True from ShowPanel until HidePanel, also while the view is still loading.
    /// </summary>
    public static bool IsPanelShowing(int screenHandle, string panelName)
    {
        PanelEntry entry = instance == null ? null : instance.Find(screenHandle, panelName);
        return entry != null && entry.showing;
    }

    public static GameObject GetPanelGameObject(string panelName)
    {
        return GetPanelGameObject(DefaultScreen, panelName);
    }

    /// <summary>
    /// The panel's object once its view has loaded, shown or hidden; null before.
    /// </summary>
    public static GameObject GetPanelGameObject(int screenHandle, string panelName)
    {
        PanelEntry entry = instance == null ? null : instance.Find(screenHandle, panelName);
        return entry == null ? null : entry.gameObject;
    }

    /// <summary>
    /// A passive show or hide comes from the panel stack; the panel sees it in passiveCall.
    /// </summary>
    internal static void Show(int screenHandle, string panelName, bool passive)
    {
        if (instance == null)
        {
            Debug.LogError("Can't show panel " + panelName + ": there is no UI root.");
            return;
        }
        PanelEntry entry = instance.Find(screenHandle, panelName);
        if (entry == null)
        {
            entry = new PanelEntry { screen = screenHandle, name = panelName };
            instance.entries.Add(entry);
        }
        if (entry.showing)
        {
            return;
        }
        entry.showing = true;
        if (entry.gameObject != null)
        {
            instance.Open(entry, passive);
        }
        else if (!entry.loading)
        {
            instance.Load(entry, null);
        }
    }

    internal static void Hide(int screenHandle, string panelName, bool passive)
    {
        PanelEntry entry = instance == null ? null : instance.Find(screenHandle, panelName);
        if (entry == null || !entry.showing)
        {
            return;
        }
        entry.showing = false;
        if (entry.gameObject != null)
        {
            entry.logic.Close(passive);
            entry.gameObject.SetActive(false);
        }
    }

    private PanelEntry Find(int screenHandle, string panelName)
    {
        foreach (PanelEntry entry in entries)
        {
            if (entry.screen == screenHandle && entry.name == panelName)
            {
                return entry;
            }
        }
        return null;
    }

    private void LoadSystemPanel(int screenHandle, string panelName, bool show)
    {
        PanelEntry entry = new PanelEntry { screen = screenHandle, name = panelName, showing = show, persistent = true };
        entries.Add(entry);
        initPending++;
        Load(entry, () => initPending--);
    }

    private void Load(PanelEntry entry, Action onDone)
    {
        entry.loading = true;
        AssetLoader.Load(entry.name, (UnityEngine.Object asset) =>
        {
            entry.loading = false;
            if (onDone != null)
            {
                onDone();
            }
            if (!entries.Contains(entry))
            {
                return;
            }
            GameObject view = asset as GameObject;
            PanelLogic logic = view == null ? null : view.GetComponent<PanelLogic>();
            if (logic == null)
            {
                Debug.LogError("Can't load panel " + entry.name + ".");
                entries.Remove(entry);
                return;
            }
            Create(entry, view);
            if (entry.showing)
            {
                Open(entry, false);
            }
            else
            {
                entry.gameObject.SetActive(false);
            }
        });
    }

    private void Create(PanelEntry entry, GameObject view)
    {
        GameObject go = Instantiate(view) as GameObject;
        go.name = entry.name;
        UIScreen screen = GetScreen(entry.screen);
        go.transform.AttachTo(screen.transform, true);
        go.SetLayerRecursively(screen.gameObject.layer);
        entry.gameObject = go;
        entry.logic = go.GetComponent<PanelLogic>();
        entry.logic.panelName = entry.name;
        entry.logic.currentScreen = screen;
    }

    private void Open(PanelEntry entry, bool passive)
    {
        UIPanel panel = entry.gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.depth = entry.logic.currentScreen.CalcPanelDepth(entry.logic.panelLayer);
        }
        entry.gameObject.SetActive(true);
        entry.logic.Open(passive);
    }

    private UIScreen GetScreen(int screenHandle)
    {
        UIScreen screen;
        if (!screens.TryGetValue(screenHandle, out screen) || screen == null)
        {
            GameObject go = new GameObject("Screen" + screenHandle);
            go.layer = rootPivotInstance.layer;
            go.transform.AttachTo(rootPivotInstance.transform, true);
            screen = go.AddComponent<UIScreen>();
            screen.handle = screenHandle;
            screens[screenHandle] = screen;
        }
        return screen;
    }
}
