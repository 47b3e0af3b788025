using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the world battle (camp PK) scene; Instance is set while such a scene is loaded.
/// </summary>
public class ControllerPKBattle : MonoBehaviour
{
    public static ControllerPKBattle Instance { get; private set; }

    /// <summary>
    /// The level the nameplates show during the mine war; 0 or less shows the players' own.
    /// </summary>
    public static int mineShowLevel = 0;

    /// <summary>The main player's camp.</summary>
    public int camp;
    public bool isInMimeWar;
    /// <summary>The battle is a 3v3 level.</summary>
    public bool Is3v3Level;

    private readonly Dictionary<int, WorldBattleMime> mines = new Dictionary<int, WorldBattleMime>();

    /// <summary>
    /// A mine of the scene registers itself by its mimeId.
    /// </summary>
    public void AddMine(WorldBattleMime mine)
    {
        mines[mine.mimeId] = mine;
    }

    /// <summary>
    /// The world-battle script opens the clicked mine; mines not registered are not opened.
    /// </summary>
    public void OnClickMime(int mimeId)
    {
        if (!mines.ContainsKey(mimeId))
        {
            return;
        }
        LuaSystem.Instance().CacheCall("CWorldBattleMgr.OnClickMime", mimeId);
    }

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
