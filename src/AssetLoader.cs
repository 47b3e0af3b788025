using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The game's asset loading calls, over GameAsset's queue.
/// </summary>
public static class AssetLoader
{
    public static void Load(string assetName, Action<UnityEngine.Object> onLoaded)
    {
        GameAsset.LoadAsset(assetName, asset => { if (onLoaded != null) onLoaded(asset); }, null, false, GameAsset.AssetLoadPriority.Middle);
    }

    /// <summary>
    /// Load with a priority: Immediate loads outside the queue.
    /// </summary>
    public static void Load(string assetName, Action<UnityEngine.Object> onLoaded, GameAsset.AssetLoadPriority priority)
    {
        GameAsset.LoadAsset(assetName, asset => { if (onLoaded != null) onLoaded(asset); }, null, false, priority);
    }

    /// <summary>
    /// Loads for an owner: the callback is skipped when the owner is gone by then.
    /// </summary>
    public static void LoadBy(GameObject owner, string assetName, Action<UnityEngine.Object> onLoaded)
    {
        Load(assetName, asset =>
        {
            if (owner != null && onLoaded != null)
                onLoaded(asset);
        });
    }

    /// <summary>
    /// LoadBy with a priority; unloadAsset false keeps the bundle open for the next loads.
    /// </summary>
    public static void LoadBy(GameObject owner, string assetName, Action<UnityEngine.Object> onLoaded, GameAsset.AssetLoadPriority priority, Action<int, float> onProgress, bool unloadAsset)
    {
        GameAsset.LoadAsset(assetName, asset =>
        {
            if (owner != null && onLoaded != null)
                onLoaded(asset);
        }, (step, progress) => { if (onProgress != null) onProgress(step, progress); }, unloadAsset, priority);
    }

    public static IEnumerator LoadAsync(string assetName, Action<UnityEngine.Object> onLoaded, GameAsset.AssetLoadPriority priority = GameAsset.AssetLoadPriority.Middle, Action<int, float> onProgress = null, bool unloadAsset = true)
    {
        return GameAsset.LoadAssetAsync(assetName, asset => { if (onLoaded != null) onLoaded(asset); }, (step, progress) => { if (onProgress != null) onProgress(step, progress); }, unloadAsset);
    }
}
