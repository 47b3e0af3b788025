/*
 * Bridges Unity code to the Android activity and a Java helper class through JNI, and runs SDK
 * login as coroutines. The instance getter lazily creates one persistent host object on Android
 * only. Its Awake caches the current activity and passes the object's name to it, so native code
 * can send messages back to methods here such as OnAlertCallback, OnLogout and OnLogin37Wan. Start
 * runs Setup, which waits for LoginSDK_Init before setting isAllPluginReadied; StartLogin later
 * repeats the wait through LoginSDK_Open. Most other members forward to the activity or to
 * YiJieAHelper, and several have empty bodies.
 */
using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// Android：统计、分享、位置等帮助类
/// </summary>
public class AndroidUtils : MonoBehaviour
{
	/// <summary>
	/// Only the instance getter assigns this. Awake, StartSetup and ClearAcountName read it to skip
	/// work or return early.
	/// </summary>
	private static AndroidUtils _instance = null;

	static AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	/// <summary>
	/// Stays null when the helper class lookup in Awake throws; the clipboard methods check for
	/// that.
	/// </summary>
	static AndroidJavaClass jcUtils = null;
	/// <summary>
	/// Shared by most bridge methods. Some re-read currentActivity before each call; the rest use
	/// the value cached in Awake, so they need Awake to have run first.
	/// </summary>
	private static AndroidJavaObject activity = null;

	/// <summary>
	/// Set true only at the end of Setup. Start checks it so that Setup is not started again.
	/// </summary>
	public bool isAllPluginReadied { get; private set; }

	/// <summary>
	/// Each login coroutine clears it before starting and sets it true when done; Setup and
	/// DoStartLogin poll it every frame.
	/// </summary>
	public bool isLoginPluginReadied { get; private set; }

	/// <summary>
	/// Later calls return at once. The first call reads instance, which creates the host object so
	/// that its Awake and Start run.
	/// </summary>
	public static void StartSetup()
	{
		if (_instance != null)
			return;
		instance.isAllPluginReadied = false;
	}

    public static AndroidUtils instance
    {
        get
        {
            // Every other platform gets null, so callers that dereference instance work only on
            // Android.
            if (Application.platform != RuntimePlatform.Android)
                return null;
            if (_instance == null)
            {
                GameObject host = new GameObject("AndroidUtils");
                _instance = host.AddComponent<AndroidUtils>();
                DontDestroyOnLoad(host);
            }
            return _instance;
        }
    }

	void Awake()
	{
		// AddComponent runs Awake before the getter assigns _instance. The first component
		// therefore sees null and does the native setup, while any later one skips it.
		if (_instance != null)
			return;

		activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		// Tells the activity which GameObject should receive native callbacks.
		activity.Call("SetPluginObjectName", name);

		try
		{
			// A failed lookup is logged as a warning and leaves jcUtils null, so Awake still
			// finishes.
			jcUtils = new AndroidJavaClass("com.galvitix.utils.AndroidUtils");
			if (jcUtils != null)
				jcUtils.CallStatic("Init", activity);
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex.ToString());
		}
	}

	void Start()
	{
		if (!isAllPluginReadied)
			StartCoroutine(Setup());
	}

	/// <summary>
	/// After LoginSDK_Init returns the flag is already true, so the wait loop only holds if
	/// something such as DoStartLogin cleared it meanwhile. Then Setup marks everything ready and
	/// starts the coroutine that waits for a main player.
	/// </summary>
	IEnumerator Setup()
	{
		isLoginPluginReadied = false;
		yield return StartCoroutine(LoginSDK_Init());
		// 等待
		while (!isLoginPluginReadied)
			yield return null;
		isAllPluginReadied = true;

		StartCoroutine(InitJPush());
	}

    public static void ClearAcountName()
    {
        // Does not create the singleton; does nothing when none exists.
        if (_instance == null)
            return;
        _instance.account = string.Empty;
        _instance.token = string.Empty;
    }

    public static void StartLogin()
    {
        instance.StartCoroutine(instance.DoStartLogin());
    }

	/// <summary>
	/// The login loops fill these from YiJieAHelper and end only when both are non-empty.
	/// </summary>
	public string account = string.Empty;
	public string token = string.Empty;

    string _GetToken()
    {
		return activity.Call<string>("GetToken");
    }


	string _GetAccountName()
	{
		return activity.Call<string>("GetAccount");
    }

	bool _IsCheckUnityTop()
	{
		return YiJieAHelper.IsYJChannelParamTrue("CheckUnityTop", true);
	}
	bool _IsUnityTop()
	{
		return activity.Call<bool>("_IsUnityTop");
	}

	public string _GetAppMeta(string name)
	{
		return activity.Call<string>("_GetAppMeta", name);
	}
	bool IsYJInitOK()
	{
		return activity.Call<bool>("IsYJInitOK");
	}
	/// <summary>
	/// Clears the ready flag, runs LoginSDK_Open, then waits until the flag is set again.
	/// </summary>
	IEnumerator DoStartLogin()
    {
        isLoginPluginReadied = false;
        yield return StartCoroutine(LoginSDK_Open());
        while (!isLoginPluginReadied)
            yield return null;
    }

	/// <summary>
	/// Attaches YiJieAHelper to the GameProcedure object and waits for its isOK. It then starts
	/// init and waits until both the helper and the activity report init done. It logs in only when
	/// yjLoginParam is non-empty; otherwise it marks login ready with account and token still
	/// empty.
	/// </summary>
	IEnumerator LoginSDK_Init()
    {
        account = string.Empty;
        token = string.Empty;

		GameProcedure.Instance().gameObject.AddComponent<YiJieAHelper>();
		while(!YiJieAHelper.isOK)
			yield return null;
		YiJieAHelper.DoYJInit();
		while(!YiJieAHelper.isInited || !IsYJInitOK())
			yield return null;
		if(!string.IsNullOrEmpty(YiJieAHelper.yjLoginParam))
		{
			CTimer tCheckYJ = new CTimer();
			CTimer tWaitYJ = new CTimer();
			// tCheckYJ, started with 0.5, gates the foreground check through ToNextTime. tWaitYJ
			// is started with 5 when Unity is found on top and cleared when it is not.
			tCheckYJ.StartUp(0.5f);

			YiJieAHelper.DoYJLogin();
			//躲掉SDK启动帖子
			while(account == string.Empty || token == string.Empty)
			{
				if(tCheckYJ.ToNextTime() && _IsCheckUnityTop())
				{
					bool isUnityTop = _IsUnityTop();
					if(isUnityTop && !tWaitYJ.IsActive())
						tWaitYJ.StartUp(5f);
					else if(!isUnityTop)
						tWaitYJ.Clear();
					
					// Login is requested again once the active wait timer has timed out. The timer
					// is then cleared, so a later check that still finds Unity on top starts a
					// fresh wait.
					if(tWaitYJ.IsActive() && tWaitYJ.IsTimeOut())
					{
						YiJieAHelper.DoYJLogin();
						tWaitYJ.Clear();
					}
				}
				// Both values are read again every frame whether or not a check ran. The loop has
				// no timeout and ends only when the SDK supplies both.
				account = YiJieAHelper.GetYJAccount();
				token = YiJieAHelper.GetYJToken();
				yield return null;
			}
		}

        isLoginPluginReadied = true;
    }

    /// <summary>
    /// Uses the same polling loop as LoginSDK_Init but skips init and the first DoYJLogin. Here
    /// login is requested only by the retry, after Unity has stayed on top through a full tWaitYJ
    /// wait.
    /// </summary>
    IEnumerator LoginSDK_Open()
    {
        account = string.Empty;
        token = string.Empty;

        while (!YiJieAHelper.isOK)
            yield return null;

		CTimer tCheckYJ = new CTimer();
		CTimer tWaitYJ = new CTimer();
		tCheckYJ.StartUp(0.5f);

        // 等待
        while (account == string.Empty || token == string.Empty)
		{
			if(tCheckYJ.ToNextTime() && _IsCheckUnityTop())
			{
				bool isUnityTop = _IsUnityTop();
				if(isUnityTop && !tWaitYJ.IsActive())
					tWaitYJ.StartUp(5f);
				else if(!isUnityTop)
					tWaitYJ.Clear();
				
				if(tWaitYJ.IsActive() && tWaitYJ.IsTimeOut())
				{
					YiJieAHelper.DoYJLogin();
					tWaitYJ.Clear();
				}
			}
			account = YiJieAHelper.GetYJAccount();
			token = YiJieAHelper.GetYJToken();
			yield return null;
		}

        isLoginPluginReadied = true;
    }


    public void Charge(int nMoney, string itemID, string itemName, string itemDesc)
    {
		// The channel parameter "DoYJCharge" chooses between DoYJCharge and DoYJPayItem. Both
		// receive the item name, the amount and GameConfig's chargeConfigParam.
		if(YiJieAHelper.IsYJChannelParamTrue("DoYJCharge", false))
			YiJieAHelper.DoYJCharge(itemName, nMoney, GameConfig.Instance.chargeConfigParam);	
		else
			YiJieAHelper.DoYJPayItem(itemName, nMoney, GameConfig.Instance.chargeConfigParam);
		Debug.LogWarning("charge" + nMoney.ToString() + "," + itemName + "," + GameConfig.Instance.chargeConfigParam);
    }

    public void OnLogout(string s)
    {
        // Reached by message name; the string argument is ignored.
        Scene.OnSDKLogOut();
    }

    public void OpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    #region Native 原生弹框

    System.Action<int> actAlertDelegate;
    public void ShowAlert(string title, string msg, string ok, string cancel, Action<int> onCallback)
    {
        // Only one callback is kept. A second ShowAlert before the first reply replaces it. The
        // last argument names the method the reply is sent to.
        actAlertDelegate = onCallback;

        activity.Call("ShowAlert", title, msg, ok, cancel, "OnAlertCallback");
    }

    #endregion

    #region 应用更新
    /// <summary>
    /// 应用更新
    /// </summary>
    /// <param name="apkUrl">APK包下载链接</param>
    public void UpgradeApplication(string apkUrl)
    {
        activity.Call("UpgradeApplication", apkUrl);
    }
    #endregion

    #region 网络

    public void PlayVideo(string path)
    {
        // Refreshes the cached activity and registers this object's name with it again.
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("SetPluginObjectName", name);
    }

    void OnAlertCallback(string result)
    {
        Debug.Log("Plugin Native Callback >>> " + result);
        if (actAlertDelegate != null)
            actAlertDelegate(result == "1" ? 1 : 0);
    }

    public int GetNetworkStatus()
    {
        return activity.Call<int>("CheckNetworkStatus");
    }

	public System.Action<bool> onPlayBackgroundMusic;

    #endregion

    #region 统计数据
    public void InitBaiduSDK(string channel, string version, string account)
    {
        activity.Call("InitBaiduSDK", channel);
    }

    public void SetXGTag(string name, bool flag)
    {
        activity.Call("SetXGTag", name, flag);
    }

	public static void SetTalkingAdChargeEvent(string roleId, string orderId, int num, string currencyType, string payType)
    {
    }

	public static void SetTalkingAdEvent(int tag, string ex)
    {
    }

    public static void SetOldPlayer()
    {
    }
    #endregion

    #region 设备
    public static void QuitApplication()
    {
        // Exits through YiJieAHelper rather than through Application.Quit.
        YiJieAHelper.DoYJExit();
    }

    public string GetDeviceModel()
    {
        return activity.Call<string>("GetDeviceModel");
    }

    public string GetBundleId()
    {
        // Refreshes activity, then asks the application context for the package name; any
        // exception is logged and gives an empty string. The using block disposes the context
        // reference.
        try
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            using (AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext"))
            {
                return context.Call<string>("getPackageName");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
		}
		return string.Empty;
	}

	public static string GetYJChannelName()
	{
		// Prefers the app meta-data value "ClientChId" and falls back to YiJieAHelper only when
		// that value is null or empty.
		string value = instance._GetAppMeta("ClientChId");
		if(!string.IsNullOrEmpty(value))
			return value;
		return YiJieAHelper.GetYJChannelName();
	}

    public int GetFreeSpace()
    {
        // The long is narrowed to int; values above int.MaxValue give int.MaxValue.
        return (int)Math.Min(activity.CallStatic<long>("getAvailableExternalMemorySize"), int.MaxValue);
    }

	public string GetPersistentPath()
	{
		return activity.Call<string>("getPersistentPath");
	}

    public string GetClipboardText()
    {
        // Returns empty when the helper class failed to load in Awake.
        if (jcUtils != null)
            return jcUtils.CallStatic<string>("GetClipboardText");
        return string.Empty;
    }

    public void SetClipboardText(string text)
    {
        if (jcUtils != null)
            jcUtils.CallStatic("SetClipboardText", text);
    }

    #endregion

    #region 移动MM
    public void OnMainPlayerLogin()
    {
    }

    public void OnMainPlayerLogout()
    {
    }
    #endregion

    public void LogoutSDK()
    {
        YiJieAHelper.DoYJLogout();
    }

    public static void OnApplicationStart()
	{
	}

    public void OnUserUpdate()
    {
        // Sends nothing without a main player; otherwise every number goes as a string, along with
        // the current server's name from GameConfig.
        if (Player.mainPlayer != null)
        {
            int level = Player.mainPlayer.level;
			YiJieAHelper.UpdateUserData(level.ToString(), Player.mainPlayer.vipLevel.ToString(), Player.mainPlayer.nickname, Player.mainPlayer.pid.ToString(), Player.mainPlayer.idServer.ToString(), GameConfig.Instance.currentServer.name, Player.mainPlayer.createTime);
        }
    }

	public void OnUserEnterServer()
	{		
		if (Player.mainPlayer != null)
		{		
			int level = Player.mainPlayer.level;
			YiJieAHelper.OnUserEnterServer(level.ToString(), Player.mainPlayer.vipLevel.ToString(), Player.mainPlayer.nickname, Player.mainPlayer.pid.ToString(), Player.mainPlayer.idServer.ToString(), GameConfig.Instance.currentServer.name, Player.mainPlayer.createTime);
		}
	}

    public void UCSDKExit()
    {
        // Like the two methods below, this re-reads currentActivity before calling, instead of
        // relying on the copy cached in Awake.
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("ucSdkExit");
    }

    public void SdkSetExtendData(string info1, string info2)
    {
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("SdkSetExtendData", info1, info2);
    }

    public void SdkSubmitExtendData()
    {
        if (Player.mainPlayer != null)
        {
            activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The second argument is always an empty string.
            activity.Call("SdkSubmitExtendData", Player.mainPlayer.diamond.ToString(), string.Empty, Player.mainPlayer.level.ToString(), Player.mainPlayer.vipLevel.ToString(), Player.mainPlayer.nickname, Player.mainPlayer.pid.ToString(), Player.mainPlayer.idServer.ToString(), GameConfig.Instance.currentServer.name, Player.mainPlayer.createTime);
        }
    }

    /// <summary>
    /// Holds one pending callback. OnLogin37Wan invokes it once and then clears it, so a later
    /// token message without a new LoginTo37Wan goes nowhere.
    /// </summary>
    System.Action<string> on37WanLogon;
    public void LoginTo37Wan(Action<string> onLogon)
    {
        on37WanLogon = onLogon;

        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("Login37Wan");
    }

    public void LogoutFrom37Wan()
    {
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("Logout37Wan");
    }

    void OnLogin37Wan(string token)
    {
        if (on37WanLogon != null)
            on37WanLogon(token);
        on37WanLogon = null;
    }

    IEnumerator InitJPush()
    {
        // Only waits until a main player exists, then ends.
        while (Player.mainPlayer == null)
            yield return null;
    }
}
