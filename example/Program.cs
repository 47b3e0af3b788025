// The host's part: it plays the engine's role at start. It starts the servers' stand-in, builds the
// first scene (a GameObject with GameLaunch and the prefabs it is given), puts the login scene's
// logic in when that scene loads, and steps frames until the login panel is open.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Options: --no-server (start without the servers' stand-in), --seconds N (how long to run at
    /// most), --port N. GAME_PERSISTENT_DATA_PATH picks the persistent folder.
    /// </summary>
    public static int Main(string[] args)
    {
        bool withServer = Array.IndexOf(args, "--no-server") < 0;
        float seconds = Option(args, "--seconds", 60f);
        int port = (int)Option(args, "--port", 8931);
        if (Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH") == null)
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", Path.GetFullPath(".persistent"));
        Console.WriteLine("Persistent folder: " + Application.persistentDataPath);

        GameServer.Server server = null;
        if (withServer)
        {
            server = new GameServer.Server(port, Path.Combine(Application.streamingAssetsPath, "assetbundles"));
            server.Start();
            Console.WriteLine("Servers' stand-in on " + server.BaseUrl);
        }
        Launcher.PointAt("http://127.0.0.1:" + port);
        Launcher.StartGame();

        bool open = EngineLoop.RunUntil(Launcher.IsLoginPanelOpen, seconds);
        Console.WriteLine(open ? "The login panel is open." : "The login panel did not open within " + seconds + " s.");
        if (server != null)
        {
            Console.WriteLine("Stats log records: " + server.HostRecords.Count);
            server.Dispose();
        }
        return open ? 0 : 1;
    }

    static float Option(string[] args, string name, float fallback)
    {
        int i = Array.IndexOf(args, name);
        return i >= 0 && i + 1 < args.Length ? float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture) : fallback;
    }
}
