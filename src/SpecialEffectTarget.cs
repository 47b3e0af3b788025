using System;
using UnityEngine;

/// <summary>
/// Effects on a unit: made at the unit and carried by it.
/// </summary>
public class SpecialEffectTarget : MonoBehaviour
{
    /// <summary>
    /// Effects on this unit may shake the camera.
    /// </summary>
    public bool enableCameraVibration = false;

    public void CreateEffect(int effectId, string bindPoint, Action<GameObject> onCreated = null)
    {
        Transform parent = string.IsNullOrEmpty(bindPoint) ? transform : (transform.FindRecursively(bindPoint) ?? transform);
        EffectCreator.CreateEffectAt(effectId, parent.position, Vector3.zero, onCreated, parent);
    }

    public void VibrateCamera(string vibration)
    {
        if (enableCameraVibration)
        {
            CameraVibrationHelper.Vibrate(Camera.main, vibration, false, false);
        }
    }
}
