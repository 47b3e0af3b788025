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

    /// <summary>
    /// Back in the world boss scene after leaving the fight: the player waits to join again.
    /// </summary>
    public void ReEnter()
    {
        if (LevelWorldBoss.current != null)
        {
            LevelWorldBoss.current.isFighting = false;
        }
    }
}
