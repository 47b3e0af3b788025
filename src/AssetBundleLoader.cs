/*
 * Loads one asset per call as a coroutine on this component. A scene asset goes through the level
 * loader, and the coroutine waits frame by frame until the level is in. Any other asset is looked
 * up in a static bundle cache, then read from a file under the bundle root, and only when no
 * bundle turns up does Resources supply it. Progress is reported as 0 before and 1 after,
 * loadFinished gets the asset (null when nothing was found), and autoDestroy removes the host
 * object last. The cache and its order list are static, so every loader shares them, and Cache
 * keeps the two in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads one asset at a time: the bundle from the device's bundle folder (kept in a small cache),
/// else from Resources; a scene asset loads its level.
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    /// <summary>
    /// Everything one load needs; with unloadAsset the bundle is unloaded right after its asset is
    /// taken instead of entering the cache.
    /// </summary>
    public class LoadInfo
    {
        public string assetName;
        public GameAsset.AssetTypes assetType;
        public bool unloadAsset;
        public bool autoDestroy;
        public GameAsset.AssetLoadPriority loadPriority;
        public GameAsset.OnLoadProgress loadProgress;
        public GameAsset.OnLoadFinished loadFinished;
    }

    /// <summary>
    /// How many bundles stay open for reuse: low, high and preload priorities.
    /// </summary>
    public static int CacheDepth = 30;
    public static int CacheHighDepth = 20;
    public static int CachePreLoaderDepth = 20;

    /// <summary>
    /// Keys are the full bundle names built in Loading; cacheOrder holds the same keys from least
    /// to most recently cached, so index 0 is the next to be evicted.
    /// </summary>
    private static Dictionary<string, AssetBundle> cachedBundles = new Dictionary<string, AssetBundle>();
    private static List<string> cacheOrder = new List<string>();

    public bool IsLoading { get; private set; }

    public static void ClearCachedBundles()
    {
        // Unload(false) releases each bundle but leaves objects already loaded from it alive.
        foreach (AssetBundle bundle in cachedBundles.Values)
        {
            if (bundle != null)
                bundle.Unload(false);
        }
        cachedBundles.Clear();
        cacheOrder.Clear();
    }

    public void StartLoad(LoadInfo info)
    {
        IsLoading = true;
        StartCoroutine(Loading(info));
    }

    public IEnumerator Loading(LoadInfo info)
    {
        IsLoading = true;
        if (info.loadProgress != null)
            info.loadProgress(0, 0f);
        UnityEngine.Object asset = null;
        if (info.assetType == GameAsset.AssetTypes.Scene)
        {
            Application.LoadLevel(info.assetName);
            // Polled once a frame until the level loader reports the level is in.
            while (Application.isLoadingLevel)
                yield return null;
        }
        else
        {
            // Example: with Prefix null the key is the config's asset name plus ".unity3d"; the
            // same string is both the cache key and the file name under the bundle root.
            string fullName = GameAssetConfig.GetAssetName(info.assetName, info.assetType) + (GameAssetConfig.Prefix ?? ".unity3d");
            AssetBundle bundle = null;
            // A cached bundle that has since been destroyed compares equal to null under Unity's
            // object rules, so it is read from disk again.
            if (!cachedBundles.TryGetValue(fullName, out bundle) || bundle == null)
            {
                string path = Path.Combine(GameAssetConfig.assetBundleRoot, fullName);
                if (File.Exists(path))
                {
                    WWW www = new WWW("file://" + path);
                    yield return www;
                    bundle = www.assetBundle;
                }
            }
            if (bundle != null)
            {
                // The asset inside the bundle is found by the catalog's default name for it, or
                // else by the file name without extension (e.g. "hero.unity3d" gives "hero");
                // mainAsset is the fallback when that load returns null.
                string defaultName = GameAssetConfig.CatalogInLocal != null ? GameAssetConfig.CatalogInLocal.GetDefaultAssetName(fullName) : Path.GetFileNameWithoutExtension(fullName);
                asset = bundle.Load(defaultName) ?? bundle.mainAsset;
                if (info.unloadAsset)
                    bundle.Unload(false);
                else
                    Cache(fullName, bundle, info.loadPriority);
            }
            else
            {
                // Reached only when the bundle file is absent or yields no bundle; Resources gets
                // the plain asset name, not the bundle key.
                asset = Resources.Load(info.assetName);
            }
        }
        if (info.loadProgress != null)
            info.loadProgress(1, 1f);
        IsLoading = false;
        if (info.loadFinished != null)
            info.loadFinished(asset);
        // Destroy comes after loadFinished, so the callback still sees this component alive.
        if (info.autoDestroy)
            Destroy(gameObject);
    }

    static void Cache(string fullName, AssetBundle bundle, GameAsset.AssetLoadPriority priority)
    {
        // Example: a High or Immediate load keeps at most CacheHighDepth (20) bundles, so caching
        // a 21st evicts the oldest even though a low priority load would allow 30.
        int depth = priority == GameAsset.AssetLoadPriority.High || priority == GameAsset.AssetLoadPriority.Immediate ? CacheHighDepth : CacheDepth;
        cachedBundles[fullName] = bundle;
        // Remove then Add moves a key that is already present to the end, so a reused bundle
        // becomes the newest rather than being listed twice.
        cacheOrder.Remove(fullName);
        cacheOrder.Add(fullName);
        while (cacheOrder.Count > depth)
        {
            AssetBundle old;
            if (cachedBundles.TryGetValue(cacheOrder[0], out old) && old != null)
                old.Unload(false);
            cachedBundles.Remove(cacheOrder[0]);
            cacheOrder.RemoveAt(0);
        }
    }
}
