using UnityEngine;

/// <summary>
/// Camera shakes by name.
/// </summary>
public static class CameraVibrationHelper
{
    /// <summary>
    /// The shake played last.
    /// </summary>
    public static string lastVibration;

    public static void Vibrate(Camera camera, string vibration, bool loop, bool ignoreTimeScale)
    {
        if (camera != null && !string.IsNullOrEmpty(vibration))
        {
            lastVibration = vibration;
        }
    }
}
