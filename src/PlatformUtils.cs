/*
 * Gives the rest of the game one static entry point for platform services: account and token,
 * device identifiers, payment, analytics, alerts, URLs, clipboard, notifications and quitting.
 * Almost every method checks Application.platform and forwards to either AndroidUtils or IOSUtils;
 * other platforms get a fallback value, a Unity built-in, or nothing. Device and bundle
 * identifiers pass through a small cache keyed by method name whose entries count as fresh for a
 * limited time. Game-type and channel settings read from GameConfig choose the app IDs and report
 * endpoints used for web charging and analytics. The repair section chains two alerts: the first
 * can stop asset loading and delete the downloaded asset bundles, and the second quits the app.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public static class PlatformUtils
{
    /// <summary>
    /// The native helpers' integer results are cast straight to these members (see
    /// GetNetworkStatus), so the declared order fixes the mapping: 0 is NotReachable, 1 is WiFi and
    /// 2 is WWAN.
    /// </summary>
    public enum NetworkStatus
    {
        NotReachable,
        ReachableViaWiFi,
        ReachableViaWWAN
    };

    /// <summary>
    /// Alert callbacks kept for the repair flow. They are built on first use and reused by every
    /// later ShowRepairApplication call.
    /// </summary>
    static Action<int> _ShowRepairApplication;
    static Action<int> _RepairApplication;
    /// <summary>
    /// Values and their write times are stored in two parallel dictionaries under the same key.
    /// SetCache always writes both, and GetCache needs both to be present.
    /// </summary>
    static Dictionary<string, string> cache = new Dictionary<string, string>();
    /// <summary>
    /// Holds Time.realtimeSinceStartup at the moment of each write, so entry age is counted in real
    /// seconds and does not follow the game's time scale.
    /// </summary>
    static Dictionary<string, float> cacheT = new Dictionary<string, float>();

    // getter
    public static string GetPlatformName()
    {
        // The platform name is the channel enum's name, so renaming an enum member changes this
        // string and every account name built from it.
        return GameConfig.Instance.channelType.ToString();
    }

    public static string GetAccountName()
    {
        // Outside Android and iOS, for example in the editor, there is no platform account and the
        // result is empty.
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.instance.account;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.instance.account;
        }

        return string.Empty;
    }
	
	public static string GetFullPlatformAccountName()
	{
        // A normal account login takes precedence and returns the game client's own account name.
        // Only when that flag is off, or no GameConfig instance exists, is the platform-prefixed
        // form built.
        if (GameConfig.Instance && GameConfig.Instance.isNormalAccountLogin==true)
		{
            return GameClient.account.name;
		}
		
		// Joins the channel name and the platform account with an underscore. On a desktop build
		// the account is empty, so a channel named X yields "X_".
		return PlatformUtils.GetPlatformName() + "_" + PlatformUtils.GetAccountName();
	}
	
    public static void ClearAcountName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.ClearAcountName();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.ClearAcountName();
        }
    }

    public static string GetToken()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.instance.token;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.instance.token;
        }

        return string.Empty;
    }

    public static void SetToken(string token)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.token = token;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.token = token;
        }
    }

    public static string GetDeviceModel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.instance.GetDeviceModel();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.GetDeviceModel();
        }

        return string.Empty;
    }

    // Cache
    public static void SetCache(string key, string value)
    {
        // Overwrites any earlier value for the key and restarts its age from now.
        cache[key] = value;
        cacheT[key] = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns true only if the entry exists and is younger than delay seconds. For example, with
    /// an entry written at 10.0 s and the default delay of 30: a read at 35.0 s gives an age of 25
    /// and a hit, while a read at 40.0 s gives 30, which is not below 30, so it misses. On a miss
    /// the out value is empty.
    /// </summary>
    public static bool GetCache(string key, out string value, float delay = 30.0f)
    {
        if (cache.ContainsKey(key) && cacheT.ContainsKey(key))
        {
            float now = Time.realtimeSinceStartup;
            // Takes the absolute difference, so the age is the distance between write time and now
            // in either direction.
            float deltaTime = Math.Abs(cacheT[key] - now);
            if (deltaTime < delay)
            {
                value = cache[key];
                return true;
            }
        }

        value = string.Empty;
        return false;
    }

    public static string GetDeviceID()
    {
        string key = "GetDeviceID";
        string deviceID = string.Empty;
        // A cached empty string still counts as a hit, so an empty ID is returned for the rest of
        // the cache window without asking the platform again.
        if (GetCache(key, out deviceID))
        {
            return deviceID;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            deviceID = IOSUtils.GetDeviceID();
        }
        else
        {
            // Every platform except iOS, including Android and the editor, uses Unity's device
            // identifier.
            deviceID = SystemInfo.deviceUniqueIdentifier;
        }

        SetCache(key, deviceID);

        return deviceID;
    }

    public static string GetDeviceIDFA()
    {
        string key = "GetDeviceIDFA";
        string result = string.Empty;
        if (GetCache(key, out result))
        {
            return result;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            // Android has no native advertising ID path here. It returns the Unity device
            // identifier with an "Android-" prefix so it can be told apart from an iOS value.
            result = "Android-" + SystemInfo.deviceUniqueIdentifier;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            result = IOSUtils.GetDeviceIDFA();
        }

        // On platforms other than Android and iOS the result stays empty, and that empty value is
        // cached like any other.
        SetCache(key, result);

        return result;
    }

    public static string GetBundleId()
    {
        string key = "GetBundleId";
        string result = string.Empty;
        if (GetCache(key, out result))
        {
            return result;
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            result = AndroidUtils.instance.GetBundleId();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            result = IOSUtils.GetBundleId();
        }

        SetCache(key, result);

        return result;
    }

    public static string GetYJChannelName()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.GetYJChannelName();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.GetYJChannelName();
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps a fixed set of lookup names to configuration, server or platform values. Any name not
    /// listed returns an empty string, and the comparison is exact and case-sensitive.
    /// </summary>
    public static string GetServerConfig(string name)
    {
        if (name == "itunesFlag")
        {
            return GameConfig.Instance.gameConfigData.itunesFlag;
        }
        else if (name == "webChargeUrl")
        {
            return GameConfig.Instance.gameConfigData.webChargeUrl;
        }
        else if (name == "areaFlag")
        {
            // Assumes a current server has been chosen. The server-related keys read currentServer
            // directly.
            return GameConfig.Instance.currentServer.areaFlag;
        }
        else if (name == "currentServerName")
        {
            return GameConfig.Instance.currentServer.name;
        }
        else if (name == "currentServerId")
        {
            return GameConfig.Instance.currentServer.id;
        }
        else if (name == "BundleId")
        {
            return PlatformUtils.GetBundleId();
        }
        else if (name == "sAppVersion")
        {
            return GameConfig.Instance.sAppVersion;
        }
        else if (name == "ConfigGameType")
        {
            return GameConfig.Instance.gameType.ToString();
        }
        else if (name == "ConfigChannelType")
        {
            return GameConfig.Instance.channelType.ToString();
        }
        else if (name == "YJChannelName")
        {
            return GetYJChannelName();
        }
        else if (name == "APlatform")
        {
            return Application.platform.ToString();
        }
        else if (name == "DoCheckConfigVersion")
        {
            // This key is the only one with a side effect. It starts the configuration version
            // re-check and then falls through to return an empty string.
            GameConfig.StartReCheckConfigVersion();
        }

        return string.Empty;
    }

    public static int GetFreeSpace()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.instance.GetFreeSpace();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.GetFreeSpace();
        }

        // Off-device builds report a fixed 1073741824 (1024 cubed), so any free-space check passes
        // there.
        return 1024 * 1024 * 1024;
    }

    public static string GetPersistentPath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.instance.GetPersistentPath();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.instance.GetPersistentPath();
        }

        return string.Empty;
    }

    // Game events
    public static void StartSetupPlugins()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.StartSetup();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.StartSetup();
        }
    }

    public static void StartLogin()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.StartLogin();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.StartLogin();
        }
    }

    public static void OnUserUpdate()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.OnUserUpdate();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.OnUserUpdate();
        }
        
        // Runs only after the native user-update call on the current platform has been made.
        if (Player.mainPlayer != null && Player.mainPlayer.level == 1)
        {
        }
    }

    public static void OnUserEnterServer()
    {
        if( Player.mainPlayer != null )
        {
            try
            {
                // The veteran-player threshold comes from a Lua constant and is truncated to int.
                // A missing or non-positive value (below 1) falls back to 15.
                int nLevel = (int)TemplateLuaData.GetConstFromLua("Old_Player_Level");
                if( nLevel < 1 )
                    nLevel = 15;

                // A player at or above the threshold, for example level 15 against the default, is
                // flagged through SetOldPlayer before the native enter-server notification.
                if (Player.mainPlayer.level >= nLevel)
                {
                    SetOldPlayer();
                }
            }
            catch (Exception exp)
            {
                // Any failure while reading the Lua constant or the player is logged and
                // swallowed, so the native OnUserEnterServer call below still happens.
                Debug.LogError(exp.ToString());
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.OnUserEnterServer();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.OnUserEnterServer();
        }
    }

    public static void Charge(int nMoney, string itemID, string itemName, string itemDesc)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.Charge(nMoney, itemID, itemName, itemDesc);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.Charge(nMoney, itemID, itemName, itemDesc);
        }
    }
    public static void OpenWebCharge(string param)
    {
        // Does nothing unless a web charge URL is configured and both a main player and a current
        // server exist, because the query below reads all three.
        if (string.IsNullOrEmpty(GameConfig.Instance.gameConfigData.webChargeUrl))
            return;
        if (Player.mainPlayer == null || GameConfig.Instance.currentServer == null)
            return;

        bool bCJYX = GameConfig.Instance.gameType == GameConfig.GameType.CJYX_2;
        // The auto-game test depends on enum order: every game type whose numeric value lies
        // between GUAJI_2 and GUAJI_MHYX inclusive counts. Adding or reordering enum members
        // changes which types are included.
        bool bAutoGame = (int)GameConfig.Instance.gameType >= (int)GameConfig.GameType.GUAJI_2 && (int)GameConfig.Instance.gameType <= (int)GameConfig.GameType.GUAJI_MHYX;

        string sAppId = string.Empty;
        if (bCJYX == true)
        {
            sAppId = "YOUR_CHARGE_APP_ID";
        }
        else if (bAutoGame == true)
        {
            sAppId = "YOUR_AUTO_GAME_CHARGE_APP_ID";

            // Inside the auto-game range, two specific game types replace the range's default app
            // ID with their own.
            if (GameConfig.Instance.gameType == GameConfig.GameType.GUAJI_LMSHZ)
            {
                sAppId = "YOUR_LMSHZ_CHARGE_APP_ID";
            }
            else if (GameConfig.Instance.gameType == GameConfig.GameType.GUAJI_MHYX)
            {
                sAppId = "YOUR_CHARGE_APP_ID";
            }
        }
        else
        {
            sAppId = "YOUR_CHARGE_APP_ID";
        }

        string sOpenId = "0";

        // Builds the query part that starts with "?". Server area, server name, nickname, charge
        // config parameter and bundle ID are URL-escaped; the numeric IDs and the DateTime.Now
        // tick count are not.
        string sUrl = string.Format("?appid={0}&openid={1}&area_name={2}&server_name={3}&server_id={4}&role_id={5}&nickname={6}&attach={7}&package={8}&timestamp={9}", sAppId, sOpenId, WWW.EscapeURL(GameConfig.Instance.currentServer.areaName), WWW.EscapeURL(GameConfig.Instance.currentServer.name), Player.mainPlayer.idServer.ToString(), Player.mainPlayer.pid.ToString(), WWW.EscapeURL(Player.mainPlayer.nickname), WWW.EscapeURL(GameConfig.Instance.chargeConfigParam), WWW.EscapeURL(LuaHelp.BundleId), DateTime.Now.Ticks);

        // The caller's param is appended unescaped, directly after the timestamp value, so for
        // example "&x=1" adds one more field.
        sUrl = sUrl + param;

        // Splits the configured URL at its first '?' only. A URL like "base?k=v" becomes ["base",
        // "k=v"] and the result is "base?appid=...&timestamp=...&k=v". A URL with no query, or
        // with nothing after the '?', leaves one element and the built query is simply appended.
        string[] urls = GameConfig.Instance.gameConfigData.webChargeUrl.Split(new char[] { '?' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (urls.Length == 2)
        {
            sUrl = urls[0] + sUrl + "&" + urls[1];
        }
        else
        {
            sUrl = urls[0] + sUrl;
        }

        OpenUrl(sUrl);
    }

    public static bool isAllPluginReadied
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return AndroidUtils.instance.isAllPluginReadied;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return IOSUtils.instance.isAllPluginReadied;
            }
            // Reports ready on every other platform, so callers that wait for plugins do not block
            // in the editor or on desktop.
            return true;
        }
    }

    public static bool isLoginPluginReadied
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return AndroidUtils.instance.isLoginPluginReadied;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return IOSUtils.instance.isLoginPluginReadied;
            }
            return true;
        }
    }

	
    public static bool IsMobilePlatform
    {
        get
        {
            // The editor is never treated as mobile, whatever platform the build target is set to.
            if (Application.isEditor == true)
                return false;
                
            return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    public static bool CanUpgradeApp
    {
        get
        {
            return IsMobilePlatform;
        }
    }

    public static void OpenUrl(string url)
    {
            // Mobile builds open links through their native helpers. Every other platform uses
            // Unity's own Application.OpenURL.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                IOSUtils.instance.OpenUrl(url);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                AndroidUtils.instance.OpenUrl(url);
            }
            else
            {
                Application.OpenURL(url);
            }
    }

    public static void ShowAlert(string title, string msg, string ok, string cancel, Action<int> onCallback)
    {
        Debug.Log("ShowAlert>> " + title + " >> " + msg);

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Null or empty button labels are both passed on as string.Empty. On platforms other
            // than iOS and Android only the log line runs and onCallback is never called.
            IOSUtils.instance.ShowAlert(title, msg, !string.IsNullOrEmpty(ok) ? ok : string.Empty, !string.IsNullOrEmpty(cancel) ? cancel : string.Empty, onCallback);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.ShowAlert(title, msg, !string.IsNullOrEmpty(ok) ? ok : string.Empty, !string.IsNullOrEmpty(cancel) ? cancel : string.Empty, onCallback);
        }
    }

    public static void UpgradeApplication(string alertText, string url)
    {
        Debug.Log("Plugin >> UpgradeApplication>> url :"+ url);
        
        // The callback ignores the button result, so any dismissal of the alert starts the
        // upgrade. Android uses its own upgrade routine; other platforms open the URL. Because
        // ShowAlert does nothing off mobile, no upgrade happens there.
        ShowAlert("App Update", alertText, "OK", string.Empty, (res) =>
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidUtils.instance.UpgradeApplication(url);
            }
            else
            {
                OpenUrl(url);
            }
        });
	}

    public static void PlayVideo(string videoPathInStreamingAssets)
    {
    }

    public static void ShowShareMenu()
    {
    }

    public static NetworkStatus GetNetworkStatus()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The native integer is cast without range checking. Any platform other than iOS and
            // Android reports NotReachable.
            return (NetworkStatus)IOSUtils.GetNetworkStatus();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return (NetworkStatus)AndroidUtils.instance.GetNetworkStatus();
        }

        return NetworkStatus.NotReachable;
    }
	public static void LoginTo37Wan( Action<string> onLogon )
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
	public static void LogoutFrom37Wan()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
    public static void OnMainPlayerLogin()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
        }
	}

    public static void OnMainPlayerLogout()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }

    public static void LoginTencentSDK()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.LoginTencentSDK();
        }
    }
	
	public static void LoginWeChatSDK()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOSUtils.instance.LoginWeChatSDK();
		}
	}
		
    public static void LoginZJHYSDK(bool signOut=true)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.LoginZJHYSDK(signOut);
        }
    }
    
    public static void LoginGuestSDK()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.LoginGuestSDK();
        }
    }
    
    public static void LogoutSDK()
    {
        Debug.LogWarning("LogoutSDK");

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.LogoutSDK();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.LogoutSDK();
        }
    }

    public static void InitBaiduSDK(string channel, string version, string account)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.InitBaiduSDK(channel, version, account);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.InitBaiduSDK(channel, version, account);
        }
    }

    public static void InitTalkingData(string account)
    {
        if (Application.platform == RuntimePlatform.Android
             || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The same game-type classification as in OpenWebCharge picks the analytics app ID.
            // Outside the auto-game range, two channels get their own ID.
            bool bCJYX = GameConfig.Instance.gameType == GameConfig.GameType.CJYX_2;
            bool bAutoGame = (int)GameConfig.Instance.gameType >= (int)GameConfig.GameType.GUAJI_2 && (int)GameConfig.Instance.gameType <= (int)GameConfig.GameType.GUAJI_MHYX;

            string talkingAppId = "YOUR_TALKINGDATA_DEFAULT_APP_ID";
            // The channel ID starts as the channel enum name. With channel P and channel name C it
            // becomes "P_C".
            string talkingChannelId = PlatformUtils.GetPlatformName();
            if (bAutoGame == true)
            {
                talkingAppId = "YOUR_TALKINGDATA_AUTO_GAME_APP_ID";

                if (GameConfig.Instance.gameType == GameConfig.GameType.GUAJI_LMSHZ)
                {
                    talkingAppId = "YOUR_TALKINGDATA_LMSHZ_APP_ID";
                }
                else if (GameConfig.Instance.gameType == GameConfig.GameType.GUAJI_MHYX)
                {
                    talkingAppId = "YOUR_TALKINGDATA_MAIN_APP_ID";
                }
            }
            else
            {
                talkingAppId = "YOUR_TALKINGDATA_MAIN_APP_ID";

                if (GameConfig.Instance.channelType == GameConfig.ChannelType.UC || GameConfig.Instance.channelType == GameConfig.ChannelType.LUOMAN)
                {
                    talkingAppId = "YOUR_TALKINGDATA_CHANNEL_APP_ID";
                }
            }

            // App-ID precedence is: the game-type default, then the TKDataAppId meta value if
            // present; only Android has meta values. The special value "hualu2" is mapped to the
            // channel app ID before it is used.
            string tkAppId = Application.platform == RuntimePlatform.Android ? AndroidUtils.instance._GetAppMeta("TKDataAppId") : string.Empty;
            if (!string.IsNullOrEmpty(tkAppId))
            {
                if (tkAppId == "hualu2")
                {
                    tkAppId = "YOUR_TALKINGDATA_CHANNEL_APP_ID";
                }

                talkingAppId = tkAppId;
            }

            string youjiChannelName = GetYJChannelName();
            if (!string.IsNullOrEmpty(youjiChannelName))
            {
                talkingChannelId = talkingChannelId + "_" + youjiChannelName;
            }

            // A non-empty Android meta value replaces the whole composed channel ID, including any
            // channel-name suffix.
            string tkAppChId = Application.platform == RuntimePlatform.Android ? AndroidUtils.instance._GetAppMeta("TKDataAppChId") : string.Empty;
            if (!string.IsNullOrEmpty(tkAppChId))
            {
                talkingChannelId = tkAppChId;
            }

            // The analytics session starts only with a non-empty app ID, but the account is set on
            // the next line in either case.
            if (!string.IsNullOrEmpty(talkingAppId))
            {
                TalkingDataGA.OnStart(talkingAppId, talkingChannelId);
            }

            TDGAAccount.SetAccount(account);
        }
    }

    public static void AddServerTalkingLog(string name)
    {
        bool bCJYX = GameConfig.Instance.gameType == GameConfig.GameType.CJYX_2;
        bool bAutoGame = (int)GameConfig.Instance.gameType >= (int)GameConfig.GameType.GUAJI_2 && (int)GameConfig.Instance.gameType <= (int)GameConfig.GameType.GUAJI_MHYX;

        string sUrl = string.Empty;
        if (bCJYX == true)
        {
            sUrl = "http://android2.stats.example";
        }
        else if (bAutoGame == true)
        {
            sUrl = "http://autoandroid.stats.example";
        }
        else
        {
            sUrl = "http://record.stats.example";
        }

        // Only the event name is URL-escaped. The configured urlConfigParam is appended as-is
        // after an "&".
        sUrl = sUrl + "/game/record.php?index=" + WWW.EscapeURL(name.ToString()) + "&" + GameConfig.Instance.urlConfigParam;
        // The upload runs as a coroutine on the GameProcedure instance, so it stops if that object
        // is destroyed or disabled.
        GameProcedure.Instance().StartCoroutine(AddServerLog(sUrl));
    }

    /// <summary>
    /// Sends the same GET request, one after another, and stops only when a request finishes with
    /// no error text. Each finished request is disposed before the result decides whether to
    /// repeat.
    /// </summary>
    static IEnumerator AddServerLog(string url)
    {
        while (true)
        {
            WWW www = new WWW(url);

            // Yields once per frame until the request completes.
            while (!www.isDone)
                yield return null;

            bool isOk = string.IsNullOrEmpty(www.error);
            www.Dispose();
            if (isOk)
                break;
        }
    }

    public static void AddTalkingLog(string name)
    {
        // The server report is sent on every platform. The analytics mission below is only
        // recorded on Android and iOS.
        AddServerTalkingLog(name);

        if (Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Begin and completion are reported back to back, so the mission is recorded as
            // finished at the moment it starts.
            TDGAMission.OnBegin(name);
            TDGAMission.OnCompleted(name);
        }
    }

    public static void SetAccountName(string name)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOSUtils.SetAccountName(name);
		}
	}
	
	public static void SetLevel(int level)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOSUtils.SetLevel(level);
		}
	}
	
	public static void StartTaskLog(string name)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOSUtils.StartTaskLog(name);
		}
	}
	
	public static void EndTaskLog(string name)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOSUtils.EndTaskLog(name);
		}
	}
		
	public static void SetXGTag(string name, bool flag)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.SetXGTag(name, flag);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.SetXGTag(name, flag);
        }
	}
	
	public static void SetTalkingAdChargeEvent(string roleId, string orderId, int num, string currencyType, string payType)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.SetTalkingAdChargeEvent(roleId, orderId, num, currencyType, payType);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.SetTalkingAdChargeEvent(roleId, orderId, num, currencyType, payType);
        }
	}

	public static void SetTalkingAdEvent(int tag, string ex)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.SetTalkingAdEvent(tag, ex);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.SetTalkingAdEvent(tag, ex);
        }
	}

    public static void SetOldPlayer()
    {
        Debug.LogWarning("SetOldPlayer");
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.SetOldPlayer();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.SetOldPlayer();
        }
    }

    public static void OnMainPlayerLogout( string account )
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
    }
	
#region Local notification
    public static void AddLocalNotiByDayTime(int day, int hour, int minute, string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.AddLocalNotiByDayTime(day, hour, minute, text);
        }
    }
	
	public static void AddLocalNotiByDelayTime(int delayTime, string text)
	{
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.AddLocalNotiByDelayTime(delayTime, text);
        }
	}
	
	
	public static void ClearLocalNoti()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.ClearLocalNoti();
        }
	}
#endregion
	
#region Version and repair
    public static void OnApplicationStart()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.OnApplicationStart();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.OnApplicationStart();
        }
    }
#endregion

#region Qutting
    public static void QuitApplication()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.QuitApplication();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.QuitApplication();
        }
		else
		{
			// Desktop and editor builds use Unity's own quit.
			Application.Quit();
		}
    }

    #endregion
    
    #region Clipboard

    public static string GetClipboardText()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return AndroidUtils.instance.GetClipboardText();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return IOSUtils.instance.GetClipboardText();
        }
        else
        {
            // Off device, the clipboard is the value held in ClipboardHelper.clipBoard;
            // SetClipboardText writes the same value.
            return ClipboardHelper.clipBoard;
        }
    }

    public static void SetClipboardText(string text)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidUtils.instance.SetClipboardText(text);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSUtils.instance.SetClipboardText(text);
        }
        else
        {
            ClipboardHelper.clipBoard = text;
        }
    }
	
	#endregion
	
	#region Repair
    public static void ShowRepairApplication()
    {
        // Without a GameProcedure there is nothing to run the alert coroutines on, so the call is
        // ignored.
        if (GameProcedure.Instance() == null)
            return;

        // AlertShow
        GameProcedure gameProcedure = GameProcedure.Instance();

        if (_ShowRepairApplication == null)
        {
            // Only a result of 0 from the confirmation alert goes ahead. Any other result simply
            // closes it.
            _ShowRepairApplication = (result1) =>
            {
                if (result1 == 0)
                {
                    // The repair runs first, and the restart alert is shown only afterwards.
                    RepairApplication();

                    GameProcedure gameProcedure2 = GameProcedure.Instance();
                    if (_RepairApplication == null)
                    {
                        // The second alert's callback quits whatever its result is.
                        _RepairApplication = (result2) =>
                        {
                            Application.Quit();
                        };
                    }

                    // AlertShow
                    gameProcedure2.StartCoroutine(GameLaunch.ShowMobileAlert(_RepairApplication, string.Empty, GameLaunch.GetErrorText("RepairResourceRestart"), GameLaunch.GetErrorText("OK"), string.Empty, true));
                }
            };
        }
        
        // AlertShow
        gameProcedure.StartCoroutine(GameLaunch.ShowMobileAlert(_ShowRepairApplication, GameLaunch.GetErrorText("RepairResourceConfirmTitle"), 
            GameLaunch.GetErrorText("RepairResourceConfirmMsg"), GameLaunch.GetErrorText("OK"), GameLaunch.GetErrorText("Cancel"), true));
    }

    public static void RepairApplication()
    {
        // The release and update components are stopped, and the loaders halted, before the asset
        // bundle root is deleted.
        if (FullPackageReleaser.Current != null)
        {
            FullPackageReleaser.Current.StopAllCoroutines();
        }

        if (AssetsUpdaterLater.Current != null)
        {
            AssetsUpdaterLater.Current.StopAllCoroutines();
        }

        GameAsset.StopLoaders();

        // Deletes the whole downloaded asset bundle root. The app is then expected to quit through
        // the restart alert in ShowRepairApplication.
        Util.DirectoryDelete(GameAssetConfig.assetBundleRoot);
    }
	#endregion
}
