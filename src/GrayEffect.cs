using UnityEngine;

/// <summary>
/// Turns the main camera's picture gray, as when a fight is lost or over.
/// </summary>
public class GrayEffect : MonoBehaviour
{
    /// <summary>
    /// The gray effect on the main camera, added on first use; nothing without a main camera.
    /// </summary>
    public static void SetEnable(bool enable)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            return;
        }
        camera.gameObject.AddMissingComponent<GrayEffect>().enabled = enable;
    }
}
