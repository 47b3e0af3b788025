using UnityEngine;

/// <summary>
/// The script of the world boss scene.
/// </summary>
public class LevelWorldBossScript : LevelScriptBase
{
    public static LevelWorldBossScript Instance { get; private set; }

    /// <summary>
    /// The hero the player steers in the world boss scene.
    /// </summary>
    public Warrior ActiveWarrior { get; set; }

    /// <summary>
    /// The world boss level this scene was loaded for.
    /// </summary>
    private LevelWorldBoss level;

    void Awake()
    {
        Instance = this;
        level = LevelWorldBoss.current;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Back in the world boss scene after leaving the fight: the level the loader let go is the
    /// current one again, and the player waits to join again.
    /// </summary>
    public void ReEnter()
    {
        if (level != null)
        {
            LevelLoader.Instance.CreateLevel(level);
            level.isFighting = false;
        }
    }
}
