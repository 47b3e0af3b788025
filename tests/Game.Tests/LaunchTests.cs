/*
 * Runs the whole startup through the Host: a fresh launch that downloads updates and reaches the
 * Login scene, a second launch with nothing newer, a launch whose updater is destroyed at once,
 * and one pointed at a port where no server answers. LogSince copies the shared log entries from a
 * given index while holding the log's lock, and each test reads only what it logged itself.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    static string[] LogSince(int start) { lock (Host.Log) return Host.Log.Skip(start).ToArray(); }

    [Fact]
    public void LaunchReleasesUpdatesLoadsAndOpensTheLoginPanel()
    {
        GameServer.Server server = Host.Server;
        int start = Host.Log.Count;
        Assert.True(Host.FreshLaunch());
        string[] log = LogSince(start);

        Assert.Equal("Login", Application.loadedLevelName);
        Assert.Contains(log, l => l.StartsWith("Released "));
        Assert.Contains(log, l => l.StartsWith("Hot update: got loginpanel.unity3d version "));
        Assert.True(File.Exists(Path.Combine(GameAssetConfig.assetBundleRoot, "loginpanel.unity3d")));
        Assert.NotNull(TemplateDict<int, SceneTemplate>.GetTemplate(Scene.LOGIN_ID));
        Assert.Contains(server.HostRecords, r => r.StartsWith("android2.stats.example/game/record.php?index="));
        // Exactly these three launch steps are logged, in this order.
        Assert.Equal(new[] { "[Launch] Checking the network", "[Launch] Checking for updates", "[Launch] Loading resources" }, log.Where(l => l.StartsWith("[Launch] ")));

        // A second run finds nothing newer to download.
        start = Host.Log.Count;
        Assert.True(Host.Launch());
        Assert.Contains(LogSince(start), l => l.StartsWith("Hot update: 0 of "));
    }

    [Fact]
    public void WithoutAnUpdaterTheLaunchStillOpensTheLoginPanel()
    {
        Host.Launched();
        EngineLoop.Reset();
        Launcher.StartGame();
        // The updater is destroyed right after StartGame, before any frame runs; the login panel
        // still has to open within 30 s.
        Object.DestroyImmediate(AssetsUpdater.Current.gameObject);
        Assert.True(EngineLoop.RunUntil(Launcher.IsLoginPanelOpen, 30f));
        Assert.Equal("Login", Application.loadedLevelName);
    }

    [Fact]
    public void WithoutTheServersTheLaunchShowsItsRetryAlertAndStops()
    {
        int start = Host.Log.Count;
        EngineLoop.Reset();
        // FreePort gives a loopback port where nothing listens, so the WWW stub passes it through
        // unredirected and every request fails.
        Launcher.PointAt("http://127.0.0.1:" + Host.FreePort());
        Launcher.StartGame();
        Assert.True(EngineLoop.RunUntil(() => LogSince(start).Any(l => l.StartsWith("ShowAlert>> ")), 10f));
        // Thirty more frames after the alert show that nothing moves on to an update or the login
        // panel.
        Host.Frames(30);
        string[] log = LogSince(start);
        Assert.DoesNotContain(log, l => l.StartsWith("Hot update"));
        Assert.False(Launcher.IsLoginPanelOpen());
    }
}
