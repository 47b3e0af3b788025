using System;
using System.Collections.Generic;
using Xunit;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part in the tests: a persistent folder of the run's own, the shipped data set, frames.</summary>
static class Host
{
    static bool dataLoaded;

    /// <summary>Runs before any test, so the game's paths are taken from the run's own persistent folder.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void BeforeAnyTest() { }

    static Host()
    {
        string dir = Path.Combine(Path.GetTempPath(), "Game-Tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dir);
        Application.logMessageReceived += (text, stack, type) => { lock (Log) Log.Add(text); };
    }

    /// <summary>Loads the shipped data-set bundle, instantiates it and steps a frame; the tables load once a run.</summary>
    public static void LoadDataSets()
    {
        if (dataLoaded) return;
        AssetBundle bundle = AssetBundle.CreateFromFile(Path.Combine(Application.streamingAssetsPath, "assetbundles", "datasets.unity3d"));
        GameObject dataSets = (GameObject)UnityEngine.Object.Instantiate(bundle.Load("DataSets"));
        UnityEngine.Object.DontDestroyOnLoad(dataSets);
        EngineLoop.Step(1f / 30f);
        dataLoaded = true;
    }

    static GameServer.Server server;
    public static readonly List<string> Log = new List<string>();

    /// <summary>The servers' stand-in on a free port of this machine, serving the app's bundles.</summary>
    public static GameServer.Server Server
    {
        get
        {
            if (server == null)
            {
                server = new GameServer.Server(FreePort(), Path.Combine(Application.streamingAssetsPath, "assetbundles"));
                server.Start();
            }
            return server;
        }
    }

    public static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>A new run of the player on a fresh persistent folder: the start command's path up to the open login panel.</summary>
    public static bool FreshLaunch(string serverUrl = null)
    {
        EngineLoop.Reset();
        string fy = Path.Combine(Application.persistentDataPath, "fy");
        if (Directory.Exists(fy)) Directory.Delete(fy, true);
        return Launch(serverUrl);
    }

    public static bool Launch(string serverUrl = null)
    {
        EngineLoop.Reset();
        // What a new run of the player starts without: a level, a fight, a paused or ended one, a changed speed, a sea battle's ships.
        LevelLoader.Instance.CreateLevel(null);
        FightMgr.Instance = null;
        BattleMgr.Instance.Clear();
        BattleMgr.Instance.creatureNum = 0;
        FightMgr.pause = false;
        FightMgr.IsGameOver = false;
        GameSpeedMgr.ClearSpeed();
        Launcher.PointAt(serverUrl ?? Server.BaseUrl);
        Launcher.StartGame();
        return EngineLoop.RunUntil(Launcher.IsLoginPanelOpen, 30f);
    }

    /// <summary>The game launched anew to its login panel, so each test starts from the same world.</summary>
    public static void Launched()
    {
        Assert.True(Launch());
    }

    public static void Frames(int count, float dt = 0.1f)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(dt);
    }
}
