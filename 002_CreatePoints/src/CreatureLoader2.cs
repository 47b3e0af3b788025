using System;
using UnityEngine;

/// <summary>
/// Makes creatures from their CreatureTemplate rows: a unit with its navigation, HUD target and AI at
/// once, its model (the row's avatar) under it when that has loaded.
/// </summary>
public static class CreatureLoader2
{
    /// <summary>
    /// A creature of entry at the spawn point; onLoaded gets it. checkRandom is accepted for the
    /// callers; every creature here spawns where asked.
    /// </summary>
    public static void LoadCreatureAsync(int entry, Transform spawnPoint, Action<Creature> onLoaded, bool checkRandom = false)
    {
        Creature creature = Create(entry, spawnPoint.position, spawnPoint.rotation, entry);
        if (onLoaded != null)
        {
            onLoaded(creature);
        }
    }

    /// <summary>
    /// The creature's stats come from the CreatureCombatPropTemplate row combatPropId.
    /// </summary>
    public static Creature Create(int entry, Vector3 position, Quaternion rotation, int combatPropId)
    {
        CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(entry);
        GameObject obj = new GameObject(template != null && !string.IsNullOrEmpty(template.name) ? template.name : "creature_" + entry);
        obj.SetActive(false);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.AddComponent<NavMeshAgent>();
        obj.AddComponent<HudTarget>();
        Creature creature = obj.AddComponent<Creature>();
        obj.AddComponent<NormalCreatureAI>();
        creature.creatureEntry = entry;
        creature.combatPropId = combatPropId;
        obj.SetActive(true);

        AvatarTemplate avatar = template == null ? null : TemplateDict<int, AvatarTemplate>.GetTemplate(template.avatarEntry);
        if (avatar != null)
        {
            AvatarLoader.Load(avatar, delegate(GameObject model)
            {
                if (model != null && creature != null)
                {
                    model.transform.AttachTo(creature.transform, true);
                }
            });
        }
        return creature;
    }
}
