using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part in the tests: a persistent folder of the run's own, the shipped data set, frames.</summary>
static class Host
{
    static bool dataLoaded;

    static Host()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH", dir);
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

    public static void Frames(int count, float dt = 0.1f)
    {
        for (int i = 0; i < count; i++) EngineLoop.Step(dt);
    }
}
