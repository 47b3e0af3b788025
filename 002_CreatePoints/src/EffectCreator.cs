using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the world effects the game has made, so a scene change can remove those still alive.
/// </summary>
public static class EffectCreator
{
    private static List<GameObject> effects = new List<GameObject>();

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
