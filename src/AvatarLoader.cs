using System;
using UnityEngine;

/// <summary>
/// Loads a model by its avatar template: a new instance of the avatarPath prefab.
/// </summary>
public static class AvatarLoader
{
    /// <summary>
    /// onLoaded gets the new model, or null when there is no template or the prefab fails to load.
    /// The model is placed at position and rotation when they are given.
    /// </summary>
    public static void Load(AvatarTemplate template, Action<GameObject> onLoaded, Vector3? position = null, Quaternion? rotation = null)
    {
        if (template == null || string.IsNullOrEmpty(template.avatarPath))
        {
            Debug.LogWarning("Can't load an avatar without a template.");
            onLoaded(null);
            return;
        }

        AssetLoader.Load(template.avatarPath, delegate(UnityEngine.Object asset)
        {
            GameObject model = asset as GameObject;
            if (model == null)
            {
                Debug.LogWarning("Can't load avatar " + template.avatarPath);
                onLoaded(null);
                return;
            }

            GameObject instance = (GameObject)UnityEngine.Object.Instantiate(model);
            if (position.HasValue)
            {
                instance.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                instance.transform.rotation = rotation.Value;
            }
            onLoaded(instance);
        });
    }
}
