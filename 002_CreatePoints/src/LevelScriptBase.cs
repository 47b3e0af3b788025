using UnityEngine;

/// <summary>
/// The script of a scene: every frame it runs the timer of the current level while the level runs
/// and is not paused.
/// </summary>
public class LevelScriptBase : MonoBehaviour
{
    protected virtual void Update()
    {
        LevelBase level = LevelLoader.Instance.CurLevel;
        if (level != null && level.IsStart && !level.IsPaused)
        {
            level.OnTimer(Time.deltaTime);
        }
    }
}
