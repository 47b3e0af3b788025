/*
 * Updates the device's bundles from the resource server. StartUpdate runs Download with a save
 * that writes each bundle to disk at once, and records the outcome in error and errorMsg. Download
 * fetches the server's catalog from RootUrl and loads the device's catalog from assetZipRoot. It
 * then fetches, in server order, each bundle that is missing locally or has a newer version. It
 * stops at the first failed request and reports it through onDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The hot update: it compares the resource server's catalog with the device's and downloads each
/// bundle whose version is newer, from RootUrl/AssetVersion/AssetName. Sits on the update panel.
/// </summary>
public class AssetsUpdater : MonoBehaviour
{
    public enum ErrorCode
    {
        Succeed,
        Running,
        CatalogFailed,
        DownloadFailed,
    }

    public static AssetsUpdater Current { get; private set; }

    /// <summary>
    /// (files done / files to get, 1 once the current file is in, file name)
    /// </summary>
    public Action<float, float, string> handleUpdateProgress;
    /// <summary>
    /// Holds Running while StartUpdate is in progress, so callers can poll it.
    /// </summary>
    public ErrorCode error = ErrorCode.Succeed;
    public string errorMsg = string.Empty;

    void Awake()
    {
        Current = this;
    }

    void OnDestroy()
    {
        // Clears Current only when it is still this instance, so an updater that woke later keeps
        // its place.
        if (Current == this)
            Current = null;
    }

    static string LocalCatalogPath
    {
        get { return Path.Combine(GameAssetConfig.assetZipRoot, AssetbundleCatalog.FileName); }
    }

    public IEnumerator StartUpdate(bool isPreUpdate)
    {
        error = ErrorCode.Running;
        errorMsg = string.Empty;
        // The onDone lambda is the only place error and errorMsg get their final value.
        yield return StartCoroutine(Download((name, bytes) => AssetsCache.SaveAssetbundleSync(name, bytes), (code, msg) => { error = code; errorMsg = msg; }, handleUpdateProgress));
    }

    /// <summary>
    /// Downloads the newer bundles; each one saved is written to the device's catalog at once, so
    /// a broken update goes on from there next time.
    /// </summary>
    public static IEnumerator Download(Action<string, byte[]> save, Action<ErrorCode, string> onDone, Action<float, float, string> onProgress)
    {
        GameAssetConfig.Init();
        string root = GameAssetConfig.RootUrl;
        WWW www = new WWW(root + "/" + AssetbundleCatalog.FileName);
        yield return www;
        // If the catalog request fails, the coroutine returns before the local catalog is read or
        // written.
        if (!string.IsNullOrEmpty(www.error))
        {
            onDone(ErrorCode.CatalogFailed, www.error);
            yield break;
        }
        AssetbundleCatalog.CatalogData server = JsonHelper.ToObject<AssetbundleCatalog.CatalogData>(www.text);
        AssetbundleCatalog local = GameAssetConfig.CatalogInLocal;
        local.LoadFile(LocalCatalogPath);

        List<AssetbundleCatalog.GameAssetNode> newer = new List<AssetbundleCatalog.GameAssetNode>();
        foreach (AssetbundleCatalog.GameAssetNode node in server.assets)
        {
            AssetbundleCatalog.GameAssetNode mine = local.GetNode(node.AssetName, false);
            // A bundle missing on the device is always fetched; a listed one is fetched only when
            // CompareVersion returns above 0.
            if (mine == null || GameAsset.CompareVersion(node.AssetVersion, mine.AssetVersion) > 0)
                newer.Add(node);
        }
        Debug.Log("Hot update: " + newer.Count + " of " + server.assets.Count + " bundles are newer on the server");

        for (int i = 0; i < newer.Count; i++)
        {
            AssetbundleCatalog.GameAssetNode node = newer[i];
            if (onProgress != null)
                onProgress((float)i / newer.Count, 0f, node.AssetName);
            www = new WWW(string.Format("{0}/{1}/{2}", root, node.AssetVersion, node.AssetName));
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                onDone(ErrorCode.DownloadFailed, node.AssetName + ": " + www.error);
                yield break;
            }
            // A node naming the catalog file itself is recorded in the catalog but never passed to
            // save.
            if (node.AssetName != AssetbundleCatalog.FileName)
                save(node.AssetName, www.bytes);
            Debug.Log("Hot update: got " + node.AssetName + " version " + node.AssetVersion);
            local.SetNode(node);
            local.SaveFile(LocalCatalogPath);
            if (onProgress != null)
                onProgress((float)(i + 1) / newer.Count, 1f, node.AssetName);
        }
        // The catalog's version changes only after every bundle is in, so a failed run keeps the
        // old version.
        local.SetVersion(server.Version);
        local.SaveFile(LocalCatalogPath);
        onDone(ErrorCode.Succeed, string.Empty);
    }
}
