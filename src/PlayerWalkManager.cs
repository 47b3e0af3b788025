using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The players walking in the main city: their warriors, how many are shown (maxPlayerNum, from the
/// quality setting), whether their HUDs show, and how often the main warrior's walk is reported.
/// </summary>
public class PlayerWalkManager
{
    public static int maxPlayerNum = 8;

    /// <summary>
    /// Seconds between two walk reports of the main warrior.
    /// </summary>
    private const float updateInterval = 1f;

    private static PlayerWalkManager instance;

    private List<Warrior> warriors = new List<Warrior>();
    private bool hudVisible = true;
    private float lastUpdateTime = float.MinValue;

    public static PlayerWalkManager Instance()
    {
        if (instance == null)
        {
            instance = new PlayerWalkManager();
        }
        return instance;
    }

    public void OnWarriorLoad(Warrior warrior, WarriorCard card)
    {
        if (warrior != null && !warriors.Contains(warrior))
        {
            warriors.Add(warrior);
            SetHudVisible(warrior, hudVisible);
        }
    }

    /// <summary>
    /// The warriors of the last scene went with it.
    /// </summary>
    public void OnSceneChanged()
    {
        warriors.Clear();
    }

    public void SetHudVisible(bool visible)
    {
        hudVisible = visible;
        foreach (Warrior warrior in warriors)
        {
            SetHudVisible(warrior, visible);
        }
    }

    /// <summary>
    /// Drops the warriors that are gone, and shows no more than maxPlayerNum of the rest, in the
    /// order they were loaded.
    /// </summary>
    public IEnumerator CheckAllWarriorEx()
    {
        warriors.RemoveAll(w => w == null);
        for (int i = 0; i < warriors.Count; ++i)
        {
            warriors[i].gameObject.SetActive(i < maxPlayerNum);
        }
        yield break;
    }

    /// <summary>
    /// True at most once every updateInterval seconds: time to report the walk again.
    /// </summary>
    public bool IsNeedUpdate()
    {
        if (Time.time - lastUpdateTime < updateInterval)
        {
            return false;
        }
        lastUpdateTime = Time.time;
        return true;
    }

    public bool IsMainCity()
    {
        return Scene.IsInCity() && LevelCityMgr.inwhere == LEVEL_CITY.CITY;
    }

    private static void SetHudVisible(Warrior warrior, bool visible)
    {
        if (warrior != null && warrior.hudTarget != null && warrior.hudTarget.hudPanel != null)
        {
            warrior.hudTarget.hudPanel.gameObject.SetActive(visible);
        }
    }
}
