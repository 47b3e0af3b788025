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

    public static LevelGuideStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelGuideStage; }
    }

    public static LevelGuideStage Create()
    {
        return new LevelGuideStage();
    }
}
