using System;

/// <summary>
/// The tutorial level a new account plays with the guide player. Its scene's ControllerGuideStage
/// runs the tutorial.
/// </summary>
public class LevelGuideStage : LevelBase
{
    public LevelGuideStage()
    {
        levelType = LevelTypes.GuideStage;
    }

    /// <summary>
    /// The controller of the tutorial scene in play.
    /// </summary>
    public static ControllerGuideStage controller;

    /// <summary>
    /// Called when the tutorial ends (it goes on to the login).
    /// </summary>
    public Action onEndEvent;

    /// <summary>
    /// The tutorial's scenes, in order; the teleporter goes on to the next one. A new account (pid 0)
    /// plays it in the training ground, before it makes its role in the register scene.
    /// </summary>
    public int[] sceneEntries = { Scene.TEST_ID };
    public int sceneIndex = 0;

    protected override void OnStart()
    {
        if (sceneEntries.Length > 0)
        {
            Scene.LoadScene(sceneEntries[0]);
        }
    }

    /// <summary>
    /// Loads the next tutorial scene; after the last one the tutorial ends.
    /// </summary>
    public void TeleportNextLevel()
    {
        ++sceneIndex;
        if (sceneIndex < sceneEntries.Length)
        {
            Scene.LoadScene(sceneEntries[sceneIndex]);
        }
        else if (onEndEvent != null)
        {
            onEndEvent();
        }
    }

    public static LevelGuideStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelGuideStage; }
    }

    public static LevelGuideStage Create()
    {
        return new LevelGuideStage();
    }
}
