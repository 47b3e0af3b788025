/*
 * Checks the asset layer in two parts: the order in which queued bundle loads finish by priority,
 * and the helpers that map asset names to local paths, download URLs and the disk cache.
 * ConfigWithResourceServer resets the engine loop, writes the resource URL into a new GameConfig
 * and re-initialises GameAssetConfig, and each test calls it first. Both tests use a loopback URL,
 * which the WWW stub's Target passes through unchanged. The second test switches static load
 * settings and sets them back in a finally block, so later tests don't inherit them.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AssetTests
{
    static void ConfigWithResourceServer(string url)
    {
        // Reset comes first so the new Config object is the only one the loop knows when
        // GameAssetConfig.Init reads it after the url is set.
        EngineLoop.Reset();
        GameConfig config = new GameObject("Config").AddComponent<GameConfig>();
        config.gameConfigData.assetVersion.url = url;
        GameAssetConfig.Init();
    }

    [Fact]
    public void QueuedLoadsStartHighThenMiddleThenLow()
    {
        ConfigWithResourceServer("http://127.0.0.1:1/assets");
        // Copies every .unity3d file shipped in streaming assets into the bundle root, overwriting
        // older copies, so the loads below find their bundles on disk.
        string source = Path.Combine(Application.streamingAssetsPath, "assetbundles");
        Directory.CreateDirectory(GameAssetConfig.assetBundleRoot);
        foreach (string file in Directory.GetFiles(source, "*.unity3d"))
            File.Copy(file, Path.Combine(GameAssetConfig.assetBundleRoot, Path.GetFileName(file)), true);
        GameAsset.Init();
        GameAsset.ClearLoadQueue();
        AssetBundleLoader.ClearCachedBundles();

        var order = new List<string>();
        // Sixteen Middle loads with no callback are queued ahead of the three that record their
        // order.
        for (int i = 0; i < 16; i++)
            GameAsset.LoadAsset("WaitPanel", null, null, true, GameAsset.AssetLoadPriority.Middle);
        // The three tracked loads are queued low, middle, high, the reverse of the order the test
        // expects them to finish in.
        GameAsset.LoadAsset("LoadingPanel", a => order.Add("low:" + a.name), null, true, GameAsset.AssetLoadPriority.Low);
        GameAsset.LoadAsset("MessageBoxPanel", a => order.Add("middle:" + a.name), null, true, GameAsset.AssetLoadPriority.Middle);
        GameAsset.LoadAsset("LoginPanel", a => order.Add("high:" + a.name), null, true, GameAsset.AssetLoadPriority.High);
        // Nothing finishes inside LoadAsset itself; every result waits for the update loop.
        Assert.Empty(order);
        // Each round advances the engine by 0.1 s and then runs the queue; five rounds must be
        // enough for all nineteen loads.
        for (int i = 0; i < 5; i++) { EngineLoop.Step(0.1f); GameAsset.Update(); }
        Assert.Equal(new[] { "high:LoginPanel", "middle:MessageBoxPanel", "low:LoadingPanel" }, order);
    }

    [Fact]
    public void BundlePathsAndTheDiskCache()
    {
        ConfigWithResourceServer("http://127.0.0.1:1/assets");
        // The local path keeps the name's case and swaps .prefab for .unity3d.
        Assert.Equal(Path.Combine(GameAssetConfig.assetBundleRoot, "UI/Main.unity3d"), GameAssetConfig.GetLocalPath("UI/Main.prefab"));
        // A scene name is lowercased and placed under assets/scenes/ with the bundle extension.
        Assert.Equal("assets/scenes/login.unity3d", GameAssetConfig.GetFullAssetName("Login", GameAsset.AssetTypes.Scene));
        GameAssetConfig.CatalogInLocal.SetNode(new AssetbundleCatalog.GameAssetNode { AssetName = "ui/main.unity3d", AssetVersion = "12" });
        // The download URL is built from base URL, catalog version and name: the version 12 set
        // just above gives .../assets/12/ui/main.unity3d.
        Assert.Equal("http://127.0.0.1:1/assets/12/ui/main.unity3d", GameAssetConfig.GetWwwPath("ui/main.unity3d"));
        // A name the local catalog doesn't hold gives an empty string, not a URL.
        Assert.Equal("", GameAssetConfig.GetWwwPath("ui/other.unity3d"));
        // As strings, "10" sorts before "9", so a result of 1 shows that versions are compared as
        // numbers.
        Assert.Equal(1, GameAsset.CompareVersion("10", "9"));

        string expected = Path.Combine(GameAssetConfig.assetBundleRoot, "ui/main.unity3d");
        if (File.Exists(expected)) File.Delete(expected);
        // The file was deleted just above, so the asset can't count as newest.
        Assert.False(GameAssetConfig.IsNewestAsset("ui/main.prefab"));
        // The persistent folder's name has capitals: the cache writes under it as it is.
        AssetsCache cache = new GameObject("cache").AddComponent<AssetsCache>();
        cache.StartSaveAssetbundle("UI/Main.prefab", new byte[] { 1, 2, 3 });
        // The save is spread over frames, so three frames pass before the file is read back.
        Host.Frames(3);
        Assert.Equal(expected, AssetsCache.FindAssetFileInLocal("ui/main.prefab", ""));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(expected));
        // No file with a trailing underscore is left next to the saved bundle.
        Assert.False(File.Exists(expected + "_"));

        // A save the disk refuses (a name longer than a file name may be) holds up none queued after it.
        string other = GameAssetConfig.GetLocalPath("ui/other");
        if (File.Exists(other)) File.Delete(other);
        // A 300-character name is longer than a file name may be, so this save fails on the disk.
        cache.StartSaveAssetbundle(new string('x', 300), new byte[] { 1 });
        cache.StartSaveAssetbundle("UI/Other.prefab", new byte[] { 4 });
        Host.Frames(4);
        Assert.Equal(new byte[] { 4 }, File.ReadAllBytes(other));

        // Read through WWW with a pre-update: a bundle with no newer downloaded copy comes by a file URL.
        GameAssetConfig.AssetBundleLoadType = GameAssetConfig.AssetBundleLoadTypes.WWW;
        GameAssetConfig.UpdateTypes = GameAssetConfig.AssetbundleUpdateTypes.Pre;
        try
        {
            GameAssetConfig.Init();
            Assert.Equal(new byte[] { 4 }, new WWW(GameAssetConfig.GetUrl("ui/other")).bytes);
        }
        finally
        {
            // These run even if an assert above fails, and set the static settings back to
            // Resource and Never.
            GameAssetConfig.AssetBundleLoadType = GameAssetConfig.AssetBundleLoadTypes.Resource;
            GameAssetConfig.UpdateTypes = GameAssetConfig.AssetbundleUpdateTypes.Never;
        }
    }
}
