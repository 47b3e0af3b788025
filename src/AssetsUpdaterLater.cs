using System.Collections;
using UnityEngine;

/// <summary>
/// Checks the resource server once more in the background after the launch and saves the newer
/// bundles through the disk cache; they are used from the next launch on.
/// </summary>
public class AssetsUpdaterLater : MonoBehaviour
{
    public static AssetsUpdaterLater Current { get; private set; }

    public AssetsUpdater.ErrorCode error = AssetsUpdater.ErrorCode.Running;

    void Awake()
    {
        Current = this;
    }

    IEnumerator Start()
    {
        AssetsCache cache = gameObject.GetComponent<AssetsCache>() ?? gameObject.AddComponent<AssetsCache>();
        yield return StartCoroutine(AssetsUpdater.Download((name, bytes) => cache.StartSaveAssetbundle(name, bytes), (code, msg) => error = code, null));
    }
}
