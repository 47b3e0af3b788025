using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The script of a PvE scene: it puts the fight controller in and keeps the creatures that carry
/// item loot.
/// </summary>
public class LevelPvEScript : LevelScript
{
    public ControllerPvE controller;

    /// <summary>
    /// The creatures that drop item loot when they die.
    /// </summary>
    public List<Creature> lootCreatures = new List<Creature>();

    public override void Init()
    {
        base.Init();
        controller = InitController();
        ShowUI();
    }

    protected virtual ControllerPvE InitController()
    {
        return NGUITools.AddMissingComponent<ControllerPvE>(gameObject);
    }

    /// <summary>
    /// The creatures the scene spawns: one per spawn point.
    /// </summary>
    public virtual int GetSceneCreatureCount()
    {
        return GetComponentsInChildren<CreatureLoader>(true).Length;
    }

    public void AddItemLoot(Creature creature)
    {
        if (creature != null && !lootCreatures.Contains(creature))
        {
            lootCreatures.Add(creature);
        }
    }
}
