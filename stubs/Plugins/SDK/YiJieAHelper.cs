// Stand-in for the YiJie (1SDK) channel sign-in and payment bridge, YiJieAHelper. Off-device there is
// no channel: sign-in signs nobody in, and a payment is recorded and stays unpaid.
using System.Collections.Generic;
using UnityEngine;

public class YiJieAHelper : MonoBehaviour
{
    /// <summary>The helper object is up and may be initialised.</summary>
    public static bool isOK;
    public static bool isInited;
    /// <summary>The login mode asked of the channel ("Login", "Loginwx"); empty for none.</summary>
    public static string yjLoginParam = string.Empty;
    public static int loginRequests { get; private set; }
    public static bool loggedOut { get; private set; }
    public static bool exited { get; private set; }
    /// <summary>The payment requests made, as "itemName,money,param". None is ever paid.</summary>
    public static readonly List<string> payments = new List<string>();
    /// <summary>The last role data given by UpdateUserData or OnUserEnterServer.</summary>
    public static string[] userData { get; private set; }

    void Awake()
    {
        isOK = true;
    }

    void OnDestroy()
    {
        isOK = false;
    }

    public static void DoYJInit()
    {
        isInited = true;
    }

    public static void DoYJLogin()
    {
        loginRequests++;
        loggedOut = false;
    }

    public static void DoYJLogout()
    {
        loggedOut = true;
    }

    public static void DoYJExit()
    {
        exited = true;
    }

    /// <summary>No channel account signs in here.</summary>
    public static string GetYJAccount()
    {
        return string.Empty;
    }

    public static string GetYJToken()
    {
        return string.Empty;
    }

    public static string GetYJChannelName()
    {
        return string.Empty;
    }

    /// <summary>No channel gives parameters, so the default answers.</summary>
    public static bool IsYJChannelParamTrue(string name, bool defaultValue)
    {
        return defaultValue;
    }

    public static void DoYJCharge(string itemName, int money, string param)
    {
        payments.Add(itemName + "," + money + "," + param);
    }

    public static void DoYJPayItem(string itemName, int money, string param)
    {
        payments.Add(itemName + "," + money + "," + param);
    }

    public static void UpdateUserData(string level, string vipLevel, string nickname, string pid, string serverId, string serverName, string createTime)
    {
        userData = new[] { level, vipLevel, nickname, pid, serverId, serverName, createTime };
    }

    public static void OnUserEnterServer(string level, string vipLevel, string nickname, string pid, string serverId, string serverName, string createTime)
    {
        userData = new[] { level, vipLevel, nickname, pid, serverId, serverName, createTime };
    }
}
