using System;
using UnityEngine;

/// <summary>
/// A creature spawn point in a scene. Scene loading removes the spawn points of the scene it leaves.
/// With createDelay at 0 or more it spawns its creature that long after it starts; below 0 it
/// waits for CreateNow.
/// </summary>
public class CreatureLoader : MonoBehaviour
{
    public int creatureEntry;
    public float createDelay = 0f;
    /// <summary>
    /// Given to the creature: the spawn entry its loot comes from.
    /// </summary>
    public float lootWeight;
    /// <summary>
    /// The creature becomes an auto objective of this priority.
    /// </summary>
    public int autoObjectivePri;

    void Start()
    {
        if (createDelay >= 0f)
        {
            this.ExecuteAfter(() => CreateNow(null), createDelay);
        }
    }

    /// <summary>
    /// Spawns the creature here now; onLoaded gets it.
    /// </summary>
    public void CreateNow(Action<Creature> onLoaded)
    {
        CreatureLoader2.LoadCreatureAsync(creatureEntry, transform, delegate(Creature creature)
        {
            creature.lootWeight = lootWeight;
            AutoObjective objective = creature.gameObject.AddComponent<AutoObjective>();
            objective.priority = autoObjectivePri;
            LevelPvEScript script = LevelScript.Instance as LevelPvEScript;
            if (script != null && script.controller != null)
            {
                script.controller.AutoObjectiveMgr.Add(objective);
            }
            if (onLoaded != null)
            {
                onLoaded(creature);
            }
        });
    }

    /// <summary>
    /// A creature the server placed (the club boss): entry at pos, its id as pid, the stats of
    /// combatPropId and its AI's agro radius.
    /// </summary>
    public static void LoadCreatureFromServer(int creatureEntry, Vector3 pos, Quaternion rot, long id, int combatPropId, float agroRadius)
    {
        CreatureLoader2.Load(creatureEntry, pos, rot, combatPropId, delegate(Creature creature)
        {
            creature.pid = (int)id;
            NormalCreatureAI ai = NGUITools.AddMissingComponent<NormalCreatureAI>(creature.gameObject);
            ai.agroRadius = agroRadius;
            creature.gameObject.AddComponent<ClubStageTimerSpell>();
            if (LevelClubStage.current != null)
            {
                LevelClubStageScript.clubBoss = creature;
            }
        });
    }
}
