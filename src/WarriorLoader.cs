using System;
using UnityEngine;

/// <summary>
/// Loads a warrior from its card: the card's warrior prefab is instantiated at the given place and
/// bound to the card.
/// </summary>
public static class WarriorLoader
{
    /// <summary>
    /// onLoaded gets null when the card has no template or the prefab fails to load.
    /// </summary>
    public static void LoadWarriorAsync(WarriorCard card, Vector3 position, Quaternion rotation, Action<Warrior> onLoaded)
    {
        WarriorCardTemplate template = card == null ? null : card.template;
        if (template == null || string.IsNullOrEmpty(template.warriorPath))
        {
            Debug.LogWarning("Can't load warrior without a template.");
            onLoaded(null);
            return;
        }

        AssetLoader.Load(template.warriorPath, delegate(UnityEngine.Object asset)
        {
            if (asset == null)
            {
                Debug.LogWarning("Can't load warrior " + template.warriorPath);
                onLoaded(null);
                return;
            }

            GameObject warriorObject = (GameObject)UnityEngine.Object.Instantiate(asset, position, rotation);
            Warrior warrior = warriorObject.GetComponent<Warrior>();
            if (warrior == null)
            {
                warrior = warriorObject.AddComponent<Warrior>();
            }
            warrior.warriorCard = card;
            warrior.pid = card.pid;
            onLoaded(warrior);
        });
    }
}
