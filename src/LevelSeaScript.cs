using UnityEngine;

/// <summary>
/// The script of a sea scene. With a camera controller, the joystick's sideways push turns the
/// camera: a push under rotateXStartMin is ignored, and the turn rate is kept between
/// rotateXSpeedMin and rotateXSpeedMax.
/// </summary>
public class LevelSeaScript : LevelScriptBase
{
    public static LevelSeaScript Instance { get; private set; }

    public FollowTargetCamera cameraController;
    public float rotateXStartMin;
    public float rotateXSpeedMin;
    public float rotateXSpeedMax;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
