using UnityEngine;

/// <summary>
/// Slows the game down for a moment and shakes the camera when its unit dies.
/// </summary>
public class SlowMotionOnDead : MonoBehaviour
{
    public string vibrate;
    public float slowSpeed = 0.3f;
    public float slowTime = 0.5f;

    void OnDead()
    {
        CameraVibrationHelper.Vibrate(Camera.main, vibrate, false, false);
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, slowSpeed);
        this.ExecuteAfter(() => GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 1f), slowTime * slowSpeed);
    }
}
