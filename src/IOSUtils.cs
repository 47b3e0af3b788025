/*
 * Gives iOS the same call surface as the Android helper, mostly as empty bodies or fixed return
 * values, so shared code can call either one. The instance getter lazily creates one persistent
 * host object on iPhone only. Start runs Setup, and Setup runs LoginSDK_Init, which clears account
 * and token and sets isLoginPluginReadied at once, before Setup sets isAllPluginReadied. The login
 * entry points only reset account and token. The two GetItunesChargeId overloads build product ids
 * from an amount.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// iOS：统计、分享、位置等帮助类
/// </summary>
public class IOSUtils : MonoBehaviour
{
	/// <summary>
	/// Singleton slot. The instance getter fills it on iPhone only; Awake and StartSetup use it as
	/// an "already set up" guard.
	/// </summary>
	private static IOSUtils _instance;

	public bool isAllPluginReadied { get; private set; }

	public bool isLoginPluginReadied { get; private set; }

	public static void StartSetup()
	{
		if (_instance != null)
			return;
		// On a first call the getter creates the GameObject, so Awake and Start run for it.
		instance.isAllPluginReadied = false;
    }

    public static IOSUtils instance
    {
        get
        {
            // Every other platform gets null, so StartSetup and StartLogin work only on iPhone.
            if (Application.platform != RuntimePlatform.IPhonePlayer)
                return null;

            if (_instance == null)
            {
                GameObject obj = new GameObject("IOSUtils");
                _instance = obj.AddComponent<IOSUtils>();
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

	public void OpenUrl(string url)
	{
	}

    #region 设置本地通知

	public static void AddLocalNotiByDayTime(int day, int hour, int minute, string text)
	{
	}

	public static void AddLocalNotiByDelayTime(int delayTime, string text)
	{
	}

	public static void ClearLocalNoti()
	{
	}
    #endregion

	void Awake()
	{
		// Only the guard; no native setup happens here.
		if (_instance != null)
			return;
	}

	void Start()
	{
		if (!isAllPluginReadied)
			StartCoroutine(Setup());
	}

	IEnumerator Setup()
	{
		// Unlike the Android version, Setup does not poll isLoginPluginReadied, because
		// LoginSDK_Init sets it before ending.
		yield return StartCoroutine(LoginSDK_Init());
		isAllPluginReadied = true;
	}

    public static void ClearAcountName()
    {
        if (_instance == null)
            return;
        _instance.account = string.Empty;
        _instance.token = string.Empty;
    }

    public static void StartLogin()
    {
        // DoStartLogin ends at once, so this changes neither account, token nor the ready flags.
        instance.StartCoroutine(instance.DoStartLogin());
    }

	public string account = string.Empty;
	public string token = string.Empty;

	IEnumerator DoStartLogin()
    {
		yield break;
    }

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
    }


    System.Action<int> actAlertDelegate;
    public void ShowAlert(string title, string msg, string ok, string cancel, System.Action<int> onCallback)
    {
        // Only stores the callback. It fires only if a native message reaches OnAlertCallback.
        actAlertDelegate = onCallback;
    }
    
	void OnAlertCallback(string result)
	{
		Debug.Log("Plugin Native Callback >>> " + result);
		if (actAlertDelegate != null)
			actAlertDelegate(result == "1" ? 1 : 0);
	}
    

	#region GT Analytics  Gooking数据分析
	/// <summary>
	/// The Conditional attribute removes calls to this method unless GT_GOOKING is defined where
	/// the call is compiled.
	/// </summary>
	[System.Diagnostics.Conditional("GT_GOOKING")]
	public void GTSDK_Start(string playerId, string nickname, int roomid, int sex012)
	{
	}
    #endregion

    #region 信鸽推送
    IEnumerator XGSDK_Init()
    {
		yield break;
	}
	#endregion

	#region 魔有SDK
	/// <summary>
	/// Clears account and token, then marks login ready at once.
	/// </summary>
	IEnumerator LoginSDK_Init()
    {
        account = string.Empty;
        token = string.Empty;

        bool isCJYX2 = GameConfig.Instance.gameType == GameConfig.GameType.CJYX_2;
        bool isGUAJI = GameConfig.Instance.gameType >= GameConfig.GameType.SLJJ_0 && GameConfig.Instance.gameType <= GameConfig.GameType.XLSD_0;

		isLoginPluginReadied = true;

        yield break;
    }
    
	IEnumerator LoginSDK_Open()
    {
		account = string.Empty;
        token = string.Empty;
		isLoginPluginReadied = true;
		yield break;
    }
	#endregion

    public static void OnApplicationStart()
    {
    }

    public void OnUserUpdate()
    {
    }

	public void OnUserEnterServer()
	{
	}

    public void Charge(int nMoney, string itemID, string itemName, string itemDesc)
    {
		Debug.LogWarning("charge" + nMoney.ToString() + "," + itemName + "," + GameConfig.Instance.chargeConfigParam);
    }

    public void ChargeToServer(string identifier, string receipt)
    {
    }

    public static string GetItunesChargeId(string moneyId)
    {
        int nMoney = 0;
        // Strips "yuan1" and parses what is left. For example, "6yuan1" becomes 6, and the int
        // overload returns "6yuan1". "-3" parses, but the int overload returns "" for it.
        if (int.TryParse(moneyId.Replace("yuan1", string.Empty), out nMoney))
            return GetItunesChargeId(nMoney);

        // When parsing fails the id is returned as given, since the no-argument overload yields an
        // empty string; for example, "abc" stays "abc".
        return moneyId + GetItunesChargeId();
    }

    public static string GetItunesChargeId(int nMoney = 0)
    {
        string chargeFormat = "{0}yuan1{1}";
		string strChargeChannel = string.Empty; 

        // Zero or negative amounts give an empty string. Otherwise the channel part is empty, so
        // 30 becomes "30yuan1".
        if (nMoney > 0)
            strChargeChannel = string.Format(chargeFormat, nMoney, strChargeChannel);

        return strChargeChannel;
    }

    public static int GetNetworkStatus()
    {
		return 0;
    }

    public static string GetDeviceModel()
    {
		return string.Empty;
	}

	public static string GetIPv6(string mHost)
	{
        // Appends "&&ipv4" to the host unchanged; for example, "a.b" becomes "a.b&&ipv4".
        return mHost + "&&ipv4";
	}

	public static string GetDeviceID()
	{
		return string.Empty;
	}

	public static string GetDeviceIDFA()
	{
		return string.Empty;
	}

	public static string GetBundleId()
	{
		return string.Empty;
	}

	public static string GetYJChannelName()
	{
		return string.Empty;
	}

	public static int GetFreeSpace()
    {
		// Returns a fixed -1 instead of a measured amount.
		return -1;
    }

	public string GetPersistentPath()
	{
		return string.Empty;
	}

    #region 登陆
    /// <summary>
    /// Static flags shared across the process. In this class only LoginTencentSDK writes them,
    /// setting the first three so that only bTencentSDK is true.
    /// </summary>
    public static bool bTencentSDK = false;
	public static bool bWeChatSDK = false;
	public static bool bZJHYSDK = false;
	public static bool bGuestLogin = false;
	public static bool bBindLogin = false;
	public void LoginTencentSDK()
	{
		account = string.Empty;
		token = string.Empty;
		bTencentSDK = true;
		bWeChatSDK = false;
		bZJHYSDK = false;
	}

	public void LoginWeChatSDK()
	{
		account = string.Empty;
	    token = string.Empty;
	}

	public void LoginZJHYSDK(bool signOut = true)
	{
		account = string.Empty;
	    token = string.Empty;
	}

	public void LoginGuestSDK()
	{
		account = string.Empty;
	    token = string.Empty;
	}

	public void LoginBind()
	{
		account = string.Empty;
	    token = string.Empty;
	}

	public static bool IsTencentInstalled()
	{
		return false;
	}

    public static bool IsWeChatInstalled()
    {
        return false;
    }
    #endregion

    #region 统计数据
    public static void InitBaiduSDK(string channel, string version, string account)
	{
	}

	public static void SetAccountName(string name)
	{
	}

	public static void SetLevel(int level)
	{
	}

	public static void StartTaskLog(string name)
    {
    }

    public static void EndTaskLog(string name)
    {
    }

    public static void SetXGTag(string name, bool flag)
    {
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

	public static void QuitApplication()
	{
        // Exits through Unity directly, while the Android helper goes through YiJieAHelper.
        Application.Quit();
	}

	public string GetClipboardText()
	{
		// The clipboard methods do nothing here, so reading always gives an empty string.
		return string.Empty;
	}

	public void SetClipboardText(string text)
    {
    }
}
