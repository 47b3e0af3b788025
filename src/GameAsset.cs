/*
 * Static front end that schedules asset bundle loads onto a pool of AssetBundleLoader components.
 * Init creates loaderCount hidden loader objects. LoadAsset and LoadScene wrap each request in a
 * LoadItem. TryLoadAsset either gives an Immediate request its own loader flagged autoDestroy, or
 * places the request in the high, middle or low queue. CheckLoadQueue runs on each enqueue and
 * from the static Update, which the owner must call, and hands queued items to idle loaders in
 * priority order. Callbacks are wrapped so that a missing asset is logged and exceptions thrown by
 * the caller's finish callback are caught and logged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public static class GameAsset
{
    /// <summary>
    /// Immediate skips the queues, and High and Middle have their own queues. Low, NOCache and any
    /// other value all go to the low queue.
    /// </summary>
    public enum AssetLoadPriority
    {
        Immediate = 1,
        High = 2,
        Middle = 3,
        Low = 4,
        NOCache = 5,
    }
    public enum AssetTypes
    {
        Object = 0,
        Scene
    }

    public delegate void OnLoadFinished(UnityEngine.Object asset);
    public delegate void OnLoadProgress(int step, float progress);

    /// <summary>
    /// Holds a request. The lambdas in LoadAsset capture it, so the callbacks see the original
    /// item.
    /// </summary>
    private class LoadItem
    {
        public string assetName;
        public AssetTypes assetType;
        public bool unloadAsset;
        public AssetLoadPriority loadPriority;
        public OnLoadFinished loadFinished;
        public OnLoadProgress loadProgress;
    }

    /// <summary>
    /// Pairs a WWW with a count of its users, stored in the public wwwMap by key.
    /// </summary>
    public class WWWRef
    {
        public int refCount;
        public WWW www;
        public WWWRef(WWW www, int refCount)
        {
            this.www = www;
            this.refCount = refCount;
        }
    }

    /// <summary>
    /// Number of pooled loaders Init creates, which limits how many queued loads run at once.
    /// Immediate loads get extra loaders outside the pool.
    /// </summary>
    private static int loaderCount = 16;
    private static List<AssetBundleLoader> loaders = new List<AssetBundleLoader>();
    private static Queue<LoadItem> loadQueueHigh = new Queue<LoadItem>();
    private static Queue<LoadItem> loadQueueMiddle = new Queue<LoadItem>();
    private static Queue<LoadItem> loadQueueLow = new Queue<LoadItem>();
    public static Dictionary<string, WWWRef> wwwMap = new Dictionary<string, WWWRef>();

    #region func

    /// <summary>
    /// For each idle loader it dequeues the next item by priority, and it stops as soon as all
    /// queues are empty. With 16 loaders, 3 of them busy, and 5 queued items, 5 idle loaders get
    /// work and the loop breaks at the sixth idle one.
    /// </summary>
    private static void CheckLoadQueue()
    {
        if (loadQueueHigh.Count > 0
            || loadQueueMiddle.Count > 0
            || loadQueueLow.Count > 0
            )
        {
            foreach (AssetBundleLoader loader in loaders)
            {
                if (loader.IsLoading == false)
                {
                    LoadItem li = GetLoadInfo();
                    if (li != null)
                    {
                        LoadAsset(loader, li);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops coroutines only on busy loaders, then discards every queued request, whose callbacks
    /// then never run.
    /// </summary>
    public static void StopLoaders()
    {
        foreach (AssetBundleLoader loader in loaders)
        {
            if (loader.IsLoading)
            {
                loader.StopAllCoroutines();
            }
        }
        ClearLoadQueue();
    }

    public static void ClearLoadQueue()
    {
        loadQueueHigh.Clear();
        loadQueueMiddle.Clear();
        loadQueueLow.Clear();
    }

    /// <summary>
    /// Parses both strings as longs; a string that fails to parse counts as 0. So "10" is greater
    /// than "9" numerically, and "abc" equals "".
    /// </summary>
    public static int CompareVersion(string versionL, string versionR)
    {
        long intVersionL = 0;
        long intVersionR = 0;

        long.TryParse(versionL, out intVersionL);
        long.TryParse(versionR, out intVersionR);

        return intVersionL.CompareTo(intVersionR);
    }

    /// <summary>
    /// Destroys any existing pool first, so calling Init again still leaves exactly loaderCount
    /// loaders in the list.
    /// </summary>
    private static void CreateLoader()
    {
        DestroyLoader();
        for (int i = 0; i < loaderCount; i++)
        {
            GameObject go = new GameObject("_AssetLoaderBuildin");
            // The loaders are hidden from the hierarchy and not saved with the scene.
            go.hideFlags = HideFlags.HideAndDontSave;
            AssetBundleLoader loader = go.AddComponent<AssetBundleLoader>();
            loaders.Add(loader);
        }
    }

    private static void DestroyLoader()
    {
        foreach (AssetBundleLoader loader in loaders)
        {
            GameObject.Destroy(loader.gameObject);
        }
        loaders.Clear();
    }

    /// <summary>
    /// Strict priority: Middle items wait until High is empty, and Low items wait until both are
    /// empty. Each queue is first in, first out.
    /// </summary>
    private static LoadItem GetLoadInfo()
    {
        if (loadQueueHigh.Count > 0)
        {
            return loadQueueHigh.Dequeue();
        }
        if (loadQueueMiddle.Count > 0)
        {
            return loadQueueMiddle.Dequeue();
        }
        if (loadQueueLow.Count > 0)
        {
            return loadQueueLow.Dequeue();
        }
        return null;
    }

    public static void Init()
    {
        CreateLoader();
    }

    /// <summary>
    /// Turns a LoadItem into the loader's LoadInfo. destroyLoader is true only on the Immediate
    /// path.
    /// </summary>
    static void LoadAsset(AssetBundleLoader loader, LoadItem li, bool destroyLoader = false)
    {

        AssetBundleLoader.LoadInfo info = new AssetBundleLoader.LoadInfo
        {
            assetName = li.assetName,
            assetType = li.assetType,
            unloadAsset = li.unloadAsset,
            autoDestroy = destroyLoader,
            loadPriority = li.loadPriority,
            loadProgress = (step, progress) =>
            {
                if (li.loadProgress != null)
                {
                    li.loadProgress(step, progress);
                }
            },
            loadFinished = (asset) =>
            {
                // Scenes may finish with a null asset, so a null is logged only for other types;
                // the callback still receives null.
                if (asset == null && li.assetType != AssetTypes.Scene)
                {
                    Debug.LogWarning("Can't load asset [" + li.assetName + "]");
                }

                // The caller's exception is logged as a warning instead of reaching the loader.
                try
                {
                    if (li.loadFinished != null)
                    {
                        li.loadFinished(asset);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Load asset [" + li.assetName + "] failed. " + e);
                }
            }
        };
        loader.StartLoad(info);
    }

    public static void LoadAsset(string assetName, OnLoadFinished loadFinished = null, OnLoadProgress loadProgress = null, bool unloadAsset = true, AssetLoadPriority priority = AssetLoadPriority.Middle)
    {
        LoadItem li = new LoadItem
        {
            assetName = assetName,
            unloadAsset = unloadAsset,
            loadPriority = priority,
            loadFinished = loadFinished,
            loadProgress = loadProgress,
        };
        TryLoadAsset(li);
    }

    /// <summary>
    /// Does not use the queues or the pool. It returns the new loader's Loading enumerator to the
    /// caller, and logs a null result for any asset type.
    /// </summary>
    public static IEnumerator LoadAssetAsync(string assetName, OnLoadFinished loadFinished = null, OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        //使用基础立即获取方式
        GameObject goLoader = new GameObject("_AssetLoaderImm");
        goLoader.hideFlags = HideFlags.HideAndDontSave;
        AssetBundleLoader loaderImm = goLoader.AddComponent<AssetBundleLoader>();

        AssetBundleLoader.LoadInfo info = new AssetBundleLoader.LoadInfo
        {
            assetName = assetName,
            unloadAsset = unloadAsset,
            autoDestroy = true,
            loadPriority = AssetLoadPriority.Middle,
            loadProgress = (step, progress) =>
            {
                if (loadProgress != null)
                {
                    loadProgress(step, progress);
                }
            },
            loadFinished = (asset) =>
            {
                if (asset == null)
                {
                    Debug.LogWarning("Can't load asset [" + assetName + "]");
                }

                try
                {
                    if (loadFinished != null)
                    {
                        loadFinished(asset);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Load asset [" + assetName + "] failed. " + e);
                }
            }
        };

        return loaderImm.Loading(info);
    }

    /// <summary>
    /// Scenes always use Immediate priority, so each one loads on its own loader.
    /// </summary>
    public static void LoadScene(string assetName, OnLoadFinished loadFinished = null, OnLoadProgress loadProgress = null, bool unloadAsset = true)
    {
        LoadItem li = new LoadItem
        {
            assetName = assetName,
            assetType = AssetTypes.Scene,
            unloadAsset = unloadAsset,
            loadPriority = AssetLoadPriority.Immediate,
            loadFinished = loadFinished,
            loadProgress = loadProgress,
        };
        TryLoadAsset(li);
    }

    /// <summary>
    /// Other priorities are queued, and CheckLoadQueue runs right away, so an idle pooled loader
    /// can take the item within this call.
    /// </summary>
    static void TryLoadAsset(LoadItem li)
    {
        if (li.loadPriority == AssetLoadPriority.Immediate)
        {
            GameObject goLoader = new GameObject("_AssetLoaderImm");
            goLoader.hideFlags = HideFlags.HideAndDontSave;
            AssetBundleLoader loaderImm = goLoader.AddComponent<AssetBundleLoader>();
            LoadAsset(loaderImm, li, true);
        }
        else
        {
            if (li.loadPriority == AssetLoadPriority.High)
            {
                loadQueueHigh.Enqueue(li);
            }
            else if (li.loadPriority == AssetLoadPriority.Middle)
            {
                loadQueueMiddle.Enqueue(li);
            }
            else
            {
                loadQueueLow.Enqueue(li);
            }
            CheckLoadQueue();
        }
    }

    /// <summary>
    /// Not called by Unity automatically. The owner must call it each frame to hand queued work to
    /// loaders that have become idle.
    /// </summary>
    public static void Update()
    {
        CheckLoadQueue();
    }
    #endregion


}
