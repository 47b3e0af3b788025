using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Copies the bundles shipped in the package (StreamingAssets/assetbundles) to the device's bundle
/// folder, once for each app version, with the package's catalog as the device's catalog.
/// </summary>
public class FullPackageReleaser : MonoBehaviour
{
    public static FullPackageReleaser Current { get; private set; }
    public static bool isRunning { get; private set; }
    /// <summary>
    /// (files done, files in all, file name)
    /// </summary>
    public static Action<int, int, string> onProcess;

    static string MarkerPath
    {
        get { return Path.Combine(GameAssetConfig.assetZipRoot, "released.txt"); }
    }

    public static void CheckAndReleaseAssetbundleFromApp()
    {
        if (File.Exists(MarkerPath) && File.ReadAllText(MarkerPath) == Application.version)
            return;
        isRunning = true;
        Current = GameProcedure.Instance().gameObject.AddComponent<FullPackageReleaser>();
        Current.StartCoroutine(Current.Release());
    }

    IEnumerator Release()
    {
        string source = Path.Combine(Application.streamingAssetsPath, "assetbundles");
        string[] files = Directory.Exists(source) ? Directory.GetFiles(source, "*", SearchOption.AllDirectories) : new string[0];
        for (int i = 0; i < files.Length; i++)
        {
            // One file a frame, so the progress shows.
            yield return null;
            string relative = files[i].Substring(source.Length + 1).Replace('\\', '/');
            string target = relative == AssetbundleCatalog.FileName ? Path.Combine(GameAssetConfig.assetZipRoot, relative) : Path.Combine(GameAssetConfig.assetBundleRoot, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(files[i], target, true);
            if (onProcess != null)
                onProcess(i + 1, files.Length, relative);
        }
        File.WriteAllText(MarkerPath, Application.version);
        Debug.Log("Released " + files.Length + " files from the package");
        isRunning = false;
        Current = null;
        Destroy(this);
    }
}
