/*
 * A PvE level whose scene list is the sceneEntryList of its StageTemplate row. Create looks the
 * row up first, so a level made through it always has a template; LoadLevel loads a scene by index
 * within that list, and destroying the level sends the game back to the city scene.
 */
using System;

/// <summary>
/// A campaign stage: its scenes come from the StageTemplate row of its entry.
/// </summary>
public class LevelStage : LevelPvE
{
    public StageTemplate template;

    public LevelStage(int stageEntry, int inviteId, int[] rewardEntries, StageTemplate stageTemplate)
        : base(stageEntry, inviteId, rewardEntries)
    {
        levelType = LevelTypes.Stage;
        template = stageTemplate;
    }

    public static LevelStage current
    {
        // Null when no level is loaded or the current one is another kind of level.
        get { return LevelLoader.Instance.CurLevel as LevelStage; }
    }

    public override int SceneCount
    {
        // A row without a scene list counts as zero scenes, so every LoadLevel index is then
        // rejected.
        get { return template.sceneEntryList == null ? 0 : template.sceneEntryList.Length; }
    }

    protected override bool LoadLevel(int index, Action onLoaded = null)
    {
        if (index < 0 || index >= SceneCount)
        {
            UnityEngine.Debug.LogWarning("Stage level index out of range " + index);
            return false;
        }
        Scene.LoadScene(template.sceneEntryList[index], onLoaded);
        return true;
    }

    protected override void OnDestroy(object param)
    {
        Scene.LoadScene(Scene.CITY_ID);
    }

    /// <summary>
    /// Returns null for an entry with no StageTemplate row.
    /// </summary>
    public static LevelStage Create(int stageEntry, int invitePlayerId, int[] rewardEntries)
    {
        StageTemplate template = TemplateDict<int, StageTemplate>.GetTemplate(stageEntry);
        if (template == null)
        {
            UnityEngine.Debug.LogWarning("Invalid stage for " + stageEntry);
            return null;
        }
        return new LevelStage(stageEntry, invitePlayerId, rewardEntries, template);
    }
}
