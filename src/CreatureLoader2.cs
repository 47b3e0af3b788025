using System;
using UnityEngine;

/// <summary>
/// Makes creatures from their CreatureTemplate rows: the row's avatar model, with the spells it
/// carries, becomes a unit with its navigation, HUD target and AI. A creature without a row or
/// model is the bare unit.
/// </summary>
public static class CreatureLoader2
{
    /// <summary>
    /// A creature of entry at the spawn point; onLoaded gets it. checkRandom is accepted for the
    /// callers; every creature here spawns where asked.
    /// </summary>
    public static void LoadCreatureAsync(int entry, Transform spawnPoint, Action<Creature> onLoaded, bool checkRandom = false)
    {
        Load(entry, spawnPoint.position, spawnPoint.rotation, entry, onLoaded);
    }

    /// <summary>
    /// onLoaded gets the creature once its model has loaded; its stats come from the
    /// CreatureCombatPropTemplate row combatPropId.
    /// </summary>
    public static void Load(int entry, Vector3 position, Quaternion rotation, int combatPropId, Action<Creature> onLoaded)
    {
        CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(entry);
        AvatarTemplate avatar = template == null ? null : TemplateDict<int, AvatarTemplate>.GetTemplate(template.avatarEntry);
        if (avatar == null)
        {
            onLoaded(Create(new GameObject(), template, entry, position, rotation, combatPropId));
            return;
        }
        AvatarLoader.Load(avatar, delegate(GameObject model)
        {
            onLoaded(Create(model ?? new GameObject(), template, entry, position, rotation, combatPropId));
        });
    }

    static Creature Create(GameObject model, CreatureTemplate template, int entry, Vector3 position, Quaternion rotation, int combatPropId)
    {
        model.name = template != null && !string.IsNullOrEmpty(template.name) ? template.name : "creature_" + entry;
        model.SetActive(false);
        model.transform.position = position;
        model.transform.rotation = rotation;
        model.AddComponent<NavMeshAgent>();
        model.AddComponent<HudTarget>();
        Creature creature = model.AddComponent<Creature>();
        model.AddComponent<NormalCreatureAI>();
        creature.creatureEntry = entry;
        creature.combatPropId = combatPropId;
        model.SetActive(true);
        return creature;
    }
}
