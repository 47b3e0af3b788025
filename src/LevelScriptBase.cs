using UnityEngine;

/// <summary>
/// The script of a scene: every frame it runs the timer of the current level while the level runs
/// and is not paused.
/// </summary>
public class LevelScriptBase : MonoBehaviour
{
    /// <summary>
    /// The camera that follows the scene's hero.
    /// </summary>
    public GameObject moveCamera;

    protected virtual void Update()
    {
        LevelBase level = LevelLoader.Instance.CurLevel;
        if (level != null && level.IsStart && !level.IsPaused)
        {
            level.OnTimer(Time.deltaTime);
        }
    }
}
