/*
 * Boots the game from one launcher object. Awake tunes cache and physics timing for the device's
 * memory, parses the two text tables and instantiates the config, system and UI root prefabs.
 * Start is a coroutine that then runs the launch in a fixed order: crash reporting, waiting for a
 * network, platform init and config loading with retry prompts, the app update check, unpacking
 * packaged data, hot update, the asset catalog and data sets, and UI init. It then loads the login
 * scene and destroys the update panel and itself. Retries pause on ShowMobileAlert until the
 * player answers a native alert.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


using ProtoBuf;
using LitJson;
using Global = NetConfig;
using AppNetworkStatus = PlatformUtils.NetworkStatus;

public class GameLaunch : MonoBehaviour
{
	// 框架配置
	public GameObject ConfigPrefab;

	// 系统资源
	public GameObject SystemPrefab;

	// UI根节点
	public GameObject UIRootPrefab;

	/// <summary>
	/// Asset path loaded first in Start at high priority; the loaded prefab is instantiated hidden
	/// and kept across scene loads.
	/// </summary>
	public string SharedData;

    /// <summary>
    /// Further asset paths loaded one after another at middle priority after SharedData, each
    /// handled the same way.
    /// </summary>
    public string[] DataSets;

    /// <summary>
    /// Source of the static error text table parsed in Awake; when unassigned, GetErrorText returns
    /// keys unchanged.
    /// </summary>
    public TextAsset txtErrorMessage;
    public TextAsset txtMessage;

    // BUGLY 
    private const string BuglyAppIDForiOS = "YOUR_BUGLY_APP_ID_IOS";
    private const string BuglyAppIDForAndroid = "YOUR_BUGLY_APP_ID_ANDROID";

    /// <summary>
    /// Set in Start only when an AssetsUpdater is present and stays null otherwise, so most
    /// progress and text calls check it first.
    /// </summary>
    public UpdatePanel updatePanel
    { get; private set; }

    public static string GetErrorText(string key)
    {
        // Lookups made before Awake has parsed the table, or with no table asset, fall back to the
        // key itself.
        if(errorMsgTable == null)
        {
            return key;
        }

        string value = key;
        // TryGetValue overwrites value on a miss, so the miss path returns key explicitly rather
        // than value.
        if (errorMsgTable.TryGetValue(key, out value))
            return value;

        return key;
    }

    public string GetText(string key)
    {
        if (msgTable == null)
        {
            return key;
        }

        string value = key;
        if (msgTable.TryGetValue(key, out value))
            return value;

        return key;
    }

	void OnDestroy()
	{
        updatePanel = null;
    }

    public static void SetResolution()
    {
        // Reads the resolution XML from StreamingAssets as a list of node hashtables; an empty
        // list leaves the screen untouched.
        ArrayList list = XMLHandler.LoadDIYXmL(Application.dataPath + "/StreamingAssets/xml/resolution");
        if (list.Count <= 0)
            return;

        Vector2 resolution = Vector2.zero;

        foreach (Hashtable node in list)
        {
            if ((node[XMLHandler.NODE_NAME] as string) != "resolution")
                continue;

            if (node.ContainsKey(XMLHandler.NODES))
            {
                ArrayList childs = node[XMLHandler.NODES] as ArrayList;
                foreach (Hashtable child in childs)
                {
                    if ((child[XMLHandler.NODE_NAME] as string) == "node")
                    {
                        // A value such as " (1280, 720) " is trimmed of spaces and parentheses to
                        // "1280, 720", split at the comma and parsed as 1280 and 720, since
                        // float.Parse accepts the leading space. If several "node" children exist,
                        // the last one wins.
                        string sizeText = ((string)child["value"]).Trim(new char[] { ' ', '(', ')' });
                        string[] parts = sizeText.Split(new char[] { ',' });
                        resolution = new Vector2(float.Parse(parts[0]), float.Parse(parts[1]));
                    }
                }
            }

        }

        // Applied windowed, with both components truncated to ints.
        Screen.SetResolution((int)resolution.x, (int)resolution.y, false);
    }

	void Awake ()
	{
        DateTime startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        Debug.Log(startTime.Ticks.ToString() + "memorysize:" + SystemInfo.systemMemorySize.ToString() + "MB");
        // Devices reporting under 1025 MB of system memory, that is 1 GB or less, get smaller
        // asset bundle cache depths.
        if (SystemInfo.systemMemorySize < 1025)
        {
            AssetBundleLoader.CacheDepth = 15;
            AssetBundleLoader.CacheHighDepth = 10;
            AssetBundleLoader.CachePreLoaderDepth = 10;
        }

        // 1/30 s gives 30 fixed physics steps per second.
        Time.fixedDeltaTime = 1/30f;

        if(txtErrorMessage != null)
        {
            // The tables need to be ready before Start shows any text, since SetUpdateText and the
            // alert prompts read them.
            errorMsgTable = new ByteReader(txtErrorMessage).ReadDictionary();
        }
        if (txtMessage != null)
        {
            msgTable = new ByteReader(txtMessage).ReadDictionary();
        }

        //统一用init解析。传过来object又判断。用object解析。
        JsonMapper.RegisterImporter<Int32, Int64>(JsonHelper.Int32toInt64);

        // 休眠时间
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // 框架管理器
        GameObject config = Instantiate(ConfigPrefab) as GameObject;
        config.name = "_Config";

        // 系统调度
        GameObject system = Instantiate(SystemPrefab) as GameObject;
        system.name = "_System";
        // GameProcedure is attached here, and Start later reaches it through
        // GameProcedure.Instance() to add AssetsUpdaterLater.
        system.AddComponent<GameProcedure>();

        // UI根节点
        GameObject uiRoot = Instantiate(UIRootPrefab) as GameObject;
        uiRoot.name = "_UIRoot";
        LuaHelp.AddTalkingLog("启动");
    }

    private void InitBuglySDK()
    {
        // Enables debug mode, default config and exception capture, then tags reports with the
        // device ID. Start calls this first, so failures later in the launch are captured.
        BuglyAgent.ConfigDebugMode(true);
        BuglyAgent.ConfigDefault("Bugly", null, "tester", 0);

        BuglyAgent.EnableExceptionHandler();

        BuglyAgent.SetUserId(LuaHelp.DeviceID);
    }

    private System.Collections.IEnumerator Start ()
	{
        InitBuglySDK();

        // 游戏更新布局
        if (AssetsUpdater.Current != null)
        {
            // Reparents the updater object under the UI root's pivot so its panel shows in the UI,
            // then waits one frame.
            UIUtility uiroot = FindObjectOfType<UIUtility>();
            AssetsUpdater.Current.transform.AttachTo(uiroot.rootPivotInstance.transform);
            updatePanel = AssetsUpdater.Current.GetComponent<UpdatePanel>();

            yield return null;
        }
        SetUpdateText("InitNet");

        // On mobile this keeps showing a retry alert until the network is reachable, and each pass
        // blocks until the player presses the button. Other platforms skip the check.
        while (PlatformUtils.IsMobilePlatform && PlatformUtils.GetNetworkStatus() == AppNetworkStatus.NotReachable)
        {
            yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("NotReachable"), GetErrorText("Retry"), string.Empty));
        }

        yield return StartCoroutine (GameConfig.Instance.InitPlatform());

        // Config loading is retried only for the invalid config URL error and only when an update
        // panel exists; any other result, including other errors, leaves the loop.
        while (true)
        {
            yield return StartCoroutine(GameConfig.Instance.LoadGameConfig());

            if (updatePanel != null)
                updatePanel.SetVersion(GameConfig.Instance.sAppVersion.ToString());

            if (GameConfig.Instance.errorType == GameConfig.ConfigErrorType.Err_invalid_gameconfig_url
                && updatePanel != null)
            {
                yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("ErrConnectResServer"), GetErrorText("Retry"), string.Empty));
            }
            else
            {
                break;
            }
        }

        // An init failure shows an alert, but once it is acknowledged the launch continues.
        if (!GameConfig.Instance.IsInitComplete)
        {
            yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("ErrLaunchGame"), GetErrorText("OK"), string.Empty));
        }

        SetUpdateText("CheckUpdate");
        // A true result means the application itself needs updating, so the launch stops here.
        if (GameConfig.Instance.CheckAndUpdateApplication())
            yield break;

        // 安装数据文件
        LuaHelp.AddTalkingLog("解压");
        // Outside asset bundle mode, the data packaged in the app is installed, and the coroutine
        // polls isRunning every frame until that finishes.
        if (GameConfig.Instance.ResourceLoadMode != ResourceLoadRoute.UseAssetBundle)
        {
            FullPackageReleaser.CheckAndReleaseAssetbundleFromApp();
            // sub is cast to float before dividing, so 3 of 12 gives 0.25; the second argument is
            // random between 0.4 and 0.9.
            FullPackageReleaser.onProcess = (sub, main,msg) =>
            {
                if (updatePanel != null)
                    updatePanel.SetProgress((float)sub / main, UnityEngine.Random.Range(0.4f,0.9f),msg);
            };
            while (FullPackageReleaser.isRunning)
            {
                yield return null;
            }
        }

        // 热更新
        LuaHelp.AddTalkingLog("更新");
        if (AssetsUpdater.Current != null)
        {
            //只有wifi模式下才启用预下载
            bool isPreUpdate = GameConfig.Instance.EnableAssetPreUpdate;

            AssetsUpdater.Current.handleUpdateProgress = (mainP,subP,fname) => {
                updatePanel.SetDownloadProgress(mainP,subP); 
            };
            // Repeats the update until it reports Succeed, showing the error on the panel and a
            // retry alert between attempts.
            while (true)
            {
                yield return StartCoroutine(AssetsUpdater.Current.StartUpdate(isPreUpdate));
                if (AssetsUpdater.Current.error == AssetsUpdater.ErrorCode.Succeed)
                {
                    break;
                }
                else
                {
                    updatePanel.ShowError(AssetsUpdater.Current.errorMsg);
                    yield return StartCoroutine(ShowMobileAlert(null, string.Empty, GetErrorText("ErrConnectResServer"), GetErrorText("Retry"), string.Empty));
                }
            }

            if (AssetsUpdater.Current.error != AssetsUpdater.ErrorCode.Succeed)
            {
                updatePanel.ShowError(AssetsUpdater.Current.errorMsg);
                yield break;
            }

            yield return new WaitForSeconds(0.1f);
            // After a short wait only the AssetsUpdater component is destroyed, not its game
            // object, which still holds the update panel used below.
            Destroy(AssetsUpdater.Current);
        }

        // 启动资源更新监听， 下次启动的时候生效
        GameProcedure.Instance().gameObject.AddComponent<AssetsUpdaterLater>();

        LuaHelp.AddTalkingLog("加载");
        SetUpdateText("LoadRes");

        // Calls LuaSystem.Instance() before the asset catalog is initialized; catalog errors are
        // shown on the panel but do not stop the launch.
        LuaSystem.Instance();
        yield return StartCoroutine(GameConfig.Instance.InitAssetsCatalog());
        if (!string.IsNullOrEmpty(GameConfig.Instance.errMessage) && updatePanel != null)
            updatePanel.ShowError(GameConfig.Instance.errMessage);

        // A loaded asset is instantiated, hidden from the hierarchy and marked DontDestroyOnLoad
        // so it survives the change to the login scene; a null asset is skipped.
        yield return StartCoroutine(AssetLoader.LoadAsync(SharedData, delegate(UnityEngine.Object asset)
        {
            if (asset != null)
            {
                GameObject instance = (GameObject)GameObject.Instantiate(asset);
                instance.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(instance);
            }
        }, GameAsset.AssetLoadPriority.High, null, false));

        // Each data set is awaited before the next one starts, so they load in array order.
        for (int i = 0; i < DataSets.Length; i++)
        {
            yield return StartCoroutine(AssetLoader.LoadAsync(DataSets[i], delegate (UnityEngine.Object asset) {
                if (asset != null)
                {
                    GameObject instance = (GameObject)GameObject.Instantiate(asset);
                    instance.hideFlags = HideFlags.HideInHierarchy;
                    DontDestroyOnLoad(instance);
                }
            }, GameAsset.AssetLoadPriority.Middle, null, true));
        }

        GameAssetConfig.Init();

        // 系统资源
        Resources.UnloadUnusedAssets();
        // Frees assets and memory left over from the loading above before UI init.
        System.GC.Collect();

        // 初始化UI模块
        UIUtility.Init();
        // Polls once per frame until the UI module reports it has finished initializing.
        while (!UIUtility.IsInitFinished())
        {
            yield return null;
        }

        Scene.LoadScene(Scene.LOGIN_ID);
        LuaHelp.SetTalkingAdEvent(1);

        // 进入登录界面
        yield return null;
        // One frame after the login scene is requested, the update panel and this launcher are
        // destroyed; the data instances live on through DontDestroyOnLoad.
        if (updatePanel != null)
            Destroy(updatePanel.gameObject);

        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the localized text for key from msgTable; a missing key shows the key itself.
    /// </summary>
    public void SetUpdateText(string key)
    {
        if (updatePanel != null)
        {
            updatePanel.SetLocalText(GetText(key));
        }
    }

    /// <summary> 手机平台提示框 </summary>
    public static IEnumerator ShowMobileAlert(Action<int> onAccept, string title = "", string tips = "",
            string ok = "", string cancel = "", bool wait = false)
    {
        // If an earlier alert was opened with wait true, later callers queue here until it is
        // answered; with the default false, alerts do not block each other.
        while (bWaitAlert)
            yield return null;

        bWaitAlert = wait;

        // -1 marks that no answer has come yet; the platform callback stores the returned value,
        // which ends the poll.
        int choose = -1;
        PlatformUtils.ShowAlert(title, tips, ok, cancel, cho => { choose = cho; });

        while (choose == -1)
        {
            yield return null;
        }

        // Cleared after the answer so queued callers can proceed, then onAccept gets the choice.
        // Start passes null and uses the alert only as a pause.
        bWaitAlert = false;

        if (onAccept != null)
        {
            onAccept(choose);
        }
    }

    /// <summary>
    /// Static, filled in Awake and read by GetErrorText and GetText.
    /// </summary>
    static Dictionary<string, string> errorMsgTable;
    static Dictionary<string, string> msgTable;

    public static bool bWaitAlert = false;
}
