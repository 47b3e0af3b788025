using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the world effects the game has made, so a scene change can remove those still alive.
/// </summary>
public static class EffectCreator
{
    private static List<GameObject> effects = new List<GameObject>();

    /// <summary>
    /// Makes effect id at pos, turned by euler angles, under parent when one is given; onCreated
    /// gets it. Effects are placeholders: an object named after the id.
    /// </summary>
    public static void CreateEffectAt(int id, Vector3 pos, Vector3 euler, System.Action<GameObject> onCreated = null, Transform parent = null)
    {
        GameObject effect = new GameObject("effect_" + id);
        effect.transform.position = pos;
        effect.transform.rotation = Quaternion.Euler(euler);
        if (parent != null)
        {
            effect.transform.parent = parent;
        }
        effects.Add(effect);
        if (onCreated != null)
        {
            onCreated(effect);
        }
    }

    /// <summary>
    /// Destroys every effect still alive.
    /// </summary>
    public static void Clear()
    {
        foreach (GameObject effect in effects)
        {
            if (effect != null)
            {
                Object.Destroy(effect);
            }
        }
        effects.Clear();
    }
}
