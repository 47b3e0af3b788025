/*
 * Holds the global asset bundle settings and decides where each bundle is read from. A local path
 * is built by stripping the last extension, appending Prefix and placing the result under the
 * persistent-data bundle folder. Init sets Prefix and RootUrl, picks the URL resolver that GetUrl
 * uses from AssetBundleLoadType, UpdateTypes and the platform, and creates the three persistent
 * catalog objects. The resolvers combine IsNewestAsset, which checks for the file on disk, with
 * isReadFromLocal, which compares the local and streaming catalogs, to choose a file URL or a
 * server URL. Init must run before GetUrl, the path helpers that use Prefix, or any catalog
 * lookup.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using System.IO;

public static class GameAssetConfig
{
    public enum AssetBundleLoadTypes
    {
        Resource,
        File,
        WWW
    }

    public enum AssetbundleUpdateTypes
    {
        Never,
        Pre,
        Require
    }


    private delegate string Dlgt_GetAssetbundleUrl(string assetName);

    /// <summary>
    /// Each resolver lambda is cached in its own field the first time Init selects it, so later
    /// Init calls reuse the same delegate.
    /// </summary>
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_Never2http_standalone_www_anysource = null;//测试用
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_Prerequisite_http_standalone_www_anysource = null;
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_Require_http_standalone_www_pre = null;
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_Require_http_standalone_www_require = null;
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_Require_http_www_anysource = null;
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_http_standalone_file = null;
    static Dlgt_GetAssetbundleUrl dlgt_GetAssetbundleUrl_http_mobile_file = null;




    //assetName参数不包含Assetbundle后缀，但Version和Assetbundle不是同一个东西，当中GetAssetBundleVson可以用来提取ab的版本号
    //Never - never check update
    //LoadFormLocalAndUpdateLater - always read form local file, update after all done
    //UpdateAndLoadImmediately - update immediately and load from net, 
    public static AssetbundleUpdateTypes UpdateTypes = AssetbundleUpdateTypes.Never;

    public static AssetBundleLoadTypes AssetBundleLoadType = AssetBundleLoadTypes.Resource;
    public static string assetLuaRoot = Path.Combine(Application.dataPath, "StreamingAssets/lua/");
    public static string assetBundleRoot = Path.Combine(Application.persistentDataPath, "fy/assetbundles/");
    public static string assetZipRoot = Path.Combine(Application.persistentDataPath, "fy/");
    public static string assetBundleStreamingRoot = Path.Combine(Application.persistentDataPath, "fy/assetbundles/");

    private static Dlgt_GetAssetbundleUrl handleGetAssetbundleUrl = null;

    public static bool isForceLocal = false;

    /// <summary>
    /// Example: "ui/main.prefab" with Prefix ".unity3d" gives assetBundleRoot combined with
    /// "ui/main.unity3d".
    /// </summary>
    public static string GetLocalPath(string assetName)
    {
        return GetLocalPathWithoutVersion(assetName);
    }

    public static string GetStreamingPath(string assetName)
    {
        // Returns empty on any platform other than the macOS, iOS and Windows players, Android or
        // the editor.
        if (
            Application.platform != RuntimePlatform.OSXPlayer
            && Application.platform != RuntimePlatform.IPhonePlayer
            && Application.platform != RuntimePlatform.WindowsPlayer
            && Application.platform != RuntimePlatform.Android
            && !Application.isEditor 
        )
        {
            return string.Empty;
        }

                
        // Only a dot after the first character counts, so ".cfg" is kept whole and becomes ".cfg"
        // plus Prefix.
        int trim = assetName.LastIndexOf('.');
        if (trim > 0)
            assetName = assetName.Substring(0, trim);

        //downloaded 
        string fullAssetName = string.Format("{0}{1}", assetName, Prefix);
        return Path.Combine(assetBundleStreamingRoot, fullAssetName);
    }

    public static string GetLocalPathWithoutVersion(string assetName)
    {
        //目前没有在window下的完整解决放案
        if (
            Application.platform != RuntimePlatform.OSXPlayer
            && Application.platform != RuntimePlatform.IPhonePlayer
            && Application.platform != RuntimePlatform.WindowsPlayer
            && Application.platform != RuntimePlatform.Android
            && !Application.isEditor
        )
        {
            // Callers that test this path with File.Exists get false on these platforms.
            return string.Empty;
        }
                
        int trim = assetName.LastIndexOf('.');
        if (trim > 0)
            assetName = assetName.Substring(0, trim);


        //downloaded 
        string fullAssetName = string.Format("{0}{1}", assetName, Prefix);

        return Path.Combine(assetBundleRoot, fullAssetName);
    }

    /// <summary>
    /// Returns true to read the local copy and false to read the streaming copy. isForceLocal
    /// always gives true, and a missing local catalog node gives false. Otherwise local wins when
    /// there is no streaming node, when the streaming node's tid is non-zero, or when the local
    /// AssetVersion is numerically greater. For example, local "12" beats streaming "11", while
    /// equal versions pick streaming.
    /// </summary>
    public static bool isReadFromLocal(string assetName)
    {
        if (isForceLocal)
            return true;

        AssetbundleCatalog.GameAssetNode localref = CatalogInLocal.GetNode(assetName,false);
        if (null == localref)
            return false;

        AssetbundleCatalog.GameAssetNode streamingassetref = CatalogInStreaming.GetNode(assetName,true);
        if (null == streamingassetref || streamingassetref.tid!=0)
            return true;

        if (GameAsset.CompareVersion(localref.AssetVersion, streamingassetref.AssetVersion) > 0)
            return true;

        return false;
    }

    /// <summary>
    /// Scene names get the "assets/scenes/" prefix and keep their extension; other names lose their
    /// last extension. Both are lower-cased, e.g. "Ui/Main.prefab" becomes "ui/main".
    /// </summary>
    public static string GetAssetName(string assetName, GameAsset.AssetTypes assetType)
    {
        string lowCaseAssetName = string.Empty;

        if (assetType == GameAsset.AssetTypes.Scene)
        {
            lowCaseAssetName = string.Format("assets/scenes/{0}", assetName);
        }
        else
        {
            lowCaseAssetName = assetName;
            int trim = lowCaseAssetName.LastIndexOf('.');
            if (trim > 0)
                lowCaseAssetName = lowCaseAssetName.Substring(0, trim);
        }
        return lowCaseAssetName.ToLower();
    }

    /// <summary>
    /// The default type is Object, so "Hero.prefab" becomes "hero" plus Prefix.
    /// </summary>
    public static string GetFullAssetName(string assetName, GameAsset.AssetTypes assetType=GameAsset.AssetTypes.Object)
    {
        return GetAssetName(assetName, assetType) + Prefix;
    }

    public static string GetDefaultAssetNameByID(int id)
    {
        return CatalogInLocal.GetDefaultAssetNameByID(id);
    }

    public static string GetDefaultAssetName(string fullAssetName)
    {
        return CatalogInLocal.GetDefaultAssetName(fullAssetName);
    }

    public static AssetbundleCatalog.GameAssetNode GetAssetNode(string fullAssetName)
    {
        return CatalogInLocal.GetNode(fullAssetName, false);

    }

    /// <summary>
    /// Windows paths start with a drive letter and need three slashes. On the other platforms the
    /// absolute path already starts with "/", which also yields three.
    /// </summary>
    public static string GetLocalUrl(string fullAssetName, GameAsset.AssetTypes assetType = GameAsset.AssetTypes.Object)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return "file:///" + GameAssetConfig.GetLocalPath(fullAssetName);
        }
        else
        {
            return "file://" + GameAssetConfig.GetLocalPath(fullAssetName);
        }
    }

    /// <summary>
    /// Requires Init to have assigned a resolver.
    /// </summary>
    public static string GetUrl(string fullAssetName)
    {
        return handleGetAssetbundleUrl(fullAssetName);
    }

    /// <summary>
    /// Builds RootUrl/AssetVersion/AssetName from the local catalog node, or returns empty when the
    /// catalog has no node for the name.
    /// </summary>
    public static string GetWwwPath(string assName)
    {
        AssetbundleCatalog.GameAssetNode node = CatalogInLocal.GetNode(assName,false);
        if (null == node)
            return string.Empty;
        return string.Format("{0}/{1}/{2}", RootUrl, node.AssetVersion, node.AssetName);
    }


    //填写基础信息
    public static bool Init()
    {
        // Requires GameConfig.Instance and its data to exist already. Prefix is set here, so the
        // path helpers depend on Init.
        Prefix = ".unity3d";
        RootUrl = GameConfig.Instance.gameConfigData.assetVersion.url;

        if (AssetBundleLoadType == AssetBundleLoadTypes.WWW)
        {
            //最好使用下面这种方式
            if (UpdateTypes == AssetbundleUpdateTypes.Pre)
            {
                // Pre mode never builds a server URL: it picks the streaming or local file
                // according to isReadFromLocal.
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_Require_http_standalone_www_pre ?? (dlgt_GetAssetbundleUrl_Require_http_standalone_www_pre = (assName) =>
                    {
                        return !isReadFromLocal(assName) ? "file:///" + GetStreamingPath(assName) : "file:///" + GetLocalPath(assName);
                    });
                }
                else
                {
                    handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_Prerequisite_http_standalone_www_anysource ?? (dlgt_GetAssetbundleUrl_Prerequisite_http_standalone_www_anysource = (assName) =>
                    {
                        return !isReadFromLocal(assName) ? "file://" + GetStreamingPath(assName) : "file://" + GetLocalPath(assName);
                    });
                }
            }
            else if (UpdateTypes == AssetbundleUpdateTypes.Require)
            {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_Require_http_standalone_www_require ?? (dlgt_GetAssetbundleUrl_Require_http_standalone_www_require = (assName) =>
                    {
                        // Require mode: an asset with no file at its local path gets its server
                        // URL from GetWwwPath. If the file exists, the streaming or local copy is
                        // chosen by isReadFromLocal.
                        return !IsNewestAsset(assName) ? GameAssetConfig.GetWwwPath(assName) : ( !isReadFromLocal(assName) ? "file:///" + GetStreamingPath(assName) : "file:///" + GetLocalPath(assName));
                    });
                }
                else
                {
                    handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_Require_http_www_anysource ?? (dlgt_GetAssetbundleUrl_Require_http_www_anysource = (assName) =>
                    {
                        return !IsNewestAsset(assName) ? GameAssetConfig.GetWwwPath(assName) : ( !isReadFromLocal(assName) ? "file://" + GetStreamingPath(assName) : "file://" + GetLocalPath(assName));
                    });
                }
            }
            else
            {
                // With Never and WWW loading, every name resolves to an empty URL and an error is
                // logged.
                handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_Never2http_standalone_www_anysource ?? (dlgt_GetAssetbundleUrl_Never2http_standalone_www_anysource = (assName) =>
                {
                    Debug.LogError("Can not access resource with AssetbundleUpdateTypes.Never !!");
                    return string.Empty;
                });
            }
        }
        else if (AssetBundleLoadType == AssetBundleLoadTypes.File)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // File mode always points at the local path and does not consult any catalog.
                handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_http_standalone_file ?? (dlgt_GetAssetbundleUrl_http_standalone_file = (assName) =>
                {
                    return "file:///" + GetLocalPath(assName);
                });
            }
            else
            {
                handleGetAssetbundleUrl = dlgt_GetAssetbundleUrl_http_mobile_file ?? (dlgt_GetAssetbundleUrl_http_mobile_file = (assName) =>
                {
                    return "file://" + GetLocalPath(assName);
                });
            }
        }

        #region 数据初始化
        // Each catalog is created only while its property is null and is kept across scene loads,
        // so repeated Init calls reuse it.
        if (null == CatalogInStreaming)
        {
            CatalogInStreaming = new GameObject("CatalogInStreaming").AddComponent<AssetbundleCatalog>();
            GameObject.DontDestroyOnLoad(CatalogInStreaming.gameObject);
        }
        if (null == CatalogInServer)
        {
            CatalogInServer = new GameObject("CatalogInServer").AddComponent<AssetbundleCatalog>();
            GameObject.DontDestroyOnLoad(CatalogInServer.gameObject); 
        }
        if (null == CatalogInLocal)
        {
            CatalogInLocal = new GameObject("CatalogInLocal").AddComponent<AssetbundleCatalog>();
            GameObject.DontDestroyOnLoad(CatalogInLocal.gameObject);
        }
        #endregion
        return true;

    }

    public static AssetbundleCatalog CatalogInLocal { get; set; }

    public static AssetbundleCatalog CatalogInStreaming { get; set; }

    public static AssetbundleCatalog CatalogInServer { get; set; }

    public static string CurrentVersion
    {
        get
        {
            // Returns empty before Init has created the local catalog.
            if (null == CatalogInLocal)
                return string.Empty;
            return CatalogInLocal.Version;
        }
    }

    public static string Prefix { get; set; }

    public static string RootUrl { get; set; }

    /// <summary>
    /// True when a file exists at the asset's local path; catalog versions are not compared here.
    /// </summary>
    public static bool IsNewestAsset(string assetName)
    {
        return !string.IsNullOrEmpty(AssetsCache.FindAssetFileInLocal(assetName, CurrentVersion));
    }
}
