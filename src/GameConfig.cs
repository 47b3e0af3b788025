using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// Where the bundles are read from: the released copy in the persistent folder, or the asset
/// bundles directly.
/// </summary>
public enum ResourceLoadRoute
{
    ReleaseFromPackage,
    UseAssetBundle,
}

/// <summary>
/// The game's framework settings, on the ConfigPrefab. It reads the remote game config (resource
/// server, login service, server list, charge and notice urls) and keeps the chosen game server.
/// </summary>
public class GameConfig : MonoBehaviour
{
    public enum ConfigErrorType
    {
        None,
        Err_invalid_gameconfig_url,
        Err_invalid_gameconfig_data,
    }

    public enum ChannelType
    {
        Official,
        UC,
        LUOMAN,
    }

    /// <summary>
    /// The order matters: the auto-fight games are the range GUAJI_2..GUAJI_MHYX.
    /// </summary>
    public enum GameType
    {
        CJYX_2,
        GUAJI_2,
        GUAJI_LMSHZ,
        GUAJI_MHYX,
        SLJJ_0,
        XLSD_0,
        HANGHAI,
    }

    /// <summary>
    /// ServerConfigData.status; the name gives the text key ui_server_status_{name}.
    /// </summary>
    public enum ServerStatus
    {
        NotOpen = 0,
        Maintain = 1,
        Normal = 2,
        Busy = 3,
        Full = 4,
    }

    public class AssetVersionData
    {
        public string url = string.Empty;
    }

    public class GameConfigData
    {
        public AssetVersionData assetVersion = new AssetVersionData();
        public string appVersion = string.Empty;
        public string appUrl = string.Empty;
        public string login = string.Empty;
        public string serverList = string.Empty;
        public string webChargeUrl = string.Empty;
        public string itunesFlag = string.Empty;
        public string noticeServer = string.Empty;
    }

    public class ServerConfigData
    {
        public string id = string.Empty;
        public string name = string.Empty;
        public int status;
        public string openAt = string.Empty;
        public int isnew;
        public string areaFlag = string.Empty;
        public string areaName = string.Empty;
        public string url = string.Empty;
    }

    public class ServerListConfigData
    {
        public List<string> recommond = new List<string>();
        public Dictionary<string, ServerConfigData> serverList = new Dictionary<string, ServerConfigData>();
        public List<ServerConfigData> list = new List<ServerConfigData>();
    }

    public static GameConfig Instance { get; private set; }

    public GameType gameType = GameType.CJYX_2;
    public ChannelType channelType = ChannelType.Official;
    public ResourceLoadRoute ResourceLoadMode = ResourceLoadRoute.ReleaseFromPackage;
    /// <summary>
    /// The remote config; when empty, the setting GAME_CONFIG_URL gives it.
    /// </summary>
    public string configUrl = string.Empty;
    public bool isNormalAccountLogin = true;
    public static bool IsPortraitScreen = false;

    public string sAppVersion = string.Empty;
    public string errMessage = string.Empty;
    public string urlConfigParam = string.Empty;
    public string chargeConfigParam = string.Empty;
    public ConfigErrorType errorType = ConfigErrorType.None;
    public bool IsInitComplete { get; private set; }
    public GameConfigData gameConfigData = new GameConfigData();
    public ServerListConfigData serverListConfigData = new ServerListConfigData();
    public ServerConfigData currentServer;

    /// <summary>
    /// Bundles are fetched ahead of need only on wifi.
    /// </summary>
    public bool EnableAssetPreUpdate
    {
        get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        sAppVersion = Application.version;
        urlConfigParam = string.Format("channel={0}&game={1}&version={2}", channelType, gameType, WWW.EscapeURL(sAppVersion));
        chargeConfigParam = urlConfigParam;
    }

    /// <summary>
    /// Starts the platform SDK on a device and waits until its plugins are ready.
    /// </summary>
    public IEnumerator InitPlatform()
    {
        if (Application.platform == RuntimePlatform.Android)
            AndroidUtils.StartSetup();
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            IOSUtils.StartSetup();
        while (!PlatformUtils.isAllPluginReadied)
            yield return null;
    }

    string ConfigUrl
    {
        get { return string.IsNullOrEmpty(configUrl) ? Environment.GetEnvironmentVariable("GAME_CONFIG_URL") : configUrl; }
    }

    /// <summary>
    /// Reads the remote game config; an unreachable or bad config url sets
    /// Err_invalid_gameconfig_url.
    /// </summary>
    public IEnumerator LoadGameConfig()
    {
        errorType = ConfigErrorType.None;
        errMessage = string.Empty;
        string url = ConfigUrl;
        if (string.IsNullOrEmpty(url))
        {
            errorType = ConfigErrorType.Err_invalid_gameconfig_url;
            yield break;
        }
        WWW www = new WWW(url + (url.Contains("?") ? "&" : "?") + urlConfigParam);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning("Load game config failed: " + www.error);
            errorType = ConfigErrorType.Err_invalid_gameconfig_url;
            yield break;
        }
        GameConfigData data = JsonHelper.ToObject<GameConfigData>(www.text);
        if (data == null || data.assetVersion == null)
        {
            errorType = ConfigErrorType.Err_invalid_gameconfig_data;
            errMessage = "invalid game config";
            yield break;
        }
        gameConfigData = data;
        IsInitComplete = true;
    }

    /// <summary>
    /// True when this app is older than the config's app version: the upgrade is offered and the
    /// launch stops.
    /// </summary>
    public bool CheckAndUpdateApplication()
    {
        if (string.IsNullOrEmpty(gameConfigData.appVersion) || CompareAppVersion(sAppVersion, gameConfigData.appVersion) >= 0)
            return false;
        PlatformUtils.UpgradeApplication(GameLaunch.GetErrorText("AppUpdate"), gameConfigData.appUrl);
        return true;
    }

    static int CompareAppVersion(string left, string right)
    {
        string[] l = left.Split('.');
        string[] r = right.Split('.');
        for (int i = 0; i < Math.Max(l.Length, r.Length); i++)
        {
            int a = 0, b = 0;
            if (i < l.Length) int.TryParse(l[i], out a);
            if (i < r.Length) int.TryParse(r[i], out b);
            if (a != b)
                return a.CompareTo(b);
        }
        return 0;
    }

    /// <summary>
    /// Builds the three bundle catalogs: shipped in the package, on this device, on the resource
    /// server.
    /// </summary>
    public IEnumerator InitAssetsCatalog()
    {
        GameAssetConfig.Init();
        string streaming = System.IO.Path.Combine(Application.streamingAssetsPath, "assetbundles/" + AssetbundleCatalog.FileName);
        GameAssetConfig.CatalogInStreaming.LoadFile(streaming);
        GameAssetConfig.CatalogInLocal.LoadFile(System.IO.Path.Combine(GameAssetConfig.assetZipRoot, AssetbundleCatalog.FileName));
        WWW www = new WWW(gameConfigData.assetVersion.url + "/" + AssetbundleCatalog.FileName);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
            GameAssetConfig.CatalogInServer.LoadText(www.text);
        else
            errMessage = www.error;
    }

    /// <summary>
    /// Reads the server list; the callback gets whether it succeeded.
    /// </summary>
    public void InitServerList(Action<bool> onFinished)
    {
        StartCoroutine(LoadServerList(onFinished));
    }

    IEnumerator LoadServerList(Action<bool> onFinished)
    {
        WWW www = new WWW(gameConfigData.serverList + (gameConfigData.serverList.Contains("?") ? "&" : "?") + urlConfigParam);
        yield return www;
        ServerListConfigData data = string.IsNullOrEmpty(www.error) ? JsonHelper.ToObject<ServerListConfigData>(www.text) : null;
        if (data != null)
        {
            serverListConfigData = data;
            serverListConfigData.serverList.Clear();
            foreach (ServerConfigData server in data.list)
                serverListConfigData.serverList[server.id] = server;
            if (currentServer != null && serverListConfigData.serverList.ContainsKey(currentServer.id))
                currentServer = serverListConfigData.serverList[currentServer.id];
        }
        if (onFinished != null)
            onFinished(data != null);
    }

    /// <summary>
    /// Asks the server list for the current server's status; ok while it is open (neither not open
    /// nor in maintenance).
    /// </summary>
    public IEnumerator CheckServerStatus(Action<bool> onFinished)
    {
        bool ok = false;
        if (currentServer != null)
        {
            bool listed = false;
            yield return StartCoroutine(LoadServerList(isOk => listed = isOk));
            ok = listed && currentServer.status != (int)ServerStatus.NotOpen && currentServer.status != (int)ServerStatus.Maintain;
        }
        if (onFinished != null)
            onFinished(ok);
    }

    public static void SetCurrentServer(ServerConfigData server)
    {
        if (Instance != null)
            Instance.currentServer = server;
    }

    /// <summary>
    /// The last server as saved by GameSetting.SetLastServer (JSON).
    /// </summary>
    public static void SetCurrentServer(string serverJson)
    {
        if (string.IsNullOrEmpty(serverJson))
            return;
        SetCurrentServer(JsonHelper.ToObject<ServerConfigData>(serverJson));
    }

    /// <summary>
    /// Reads the game config again; a newer app version found then offers the upgrade.
    /// </summary>
    public static void StartReCheckConfigVersion()
    {
        if (Instance != null)
            Instance.StartCoroutine(Instance.ReCheckConfigVersion());
    }

    IEnumerator ReCheckConfigVersion()
    {
        yield return StartCoroutine(LoadGameConfig());
        if (IsInitComplete)
            CheckAndUpdateApplication();
    }
}
