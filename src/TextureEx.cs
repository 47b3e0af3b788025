using System;
using UnityEngine;

/// <summary>
/// A UI texture given by its asset path, as UITexture.MainTexture takes it. The texture itself is
/// loaded only when someone asks for it with onLoaded.
/// </summary>
public class TextureEx
{
    public string assetPath { get; private set; }

    /// <summary>The loaded texture; null until a requested load has finished.</summary>
    public Texture texture { get; private set; }

    public TextureEx(string assetPath, Action<Texture> onLoaded = null)
    {
        this.assetPath = assetPath ?? string.Empty;
        if (onLoaded != null && this.assetPath.Length > 0)
        {
            AssetLoader.Load(this.assetPath, (UnityEngine.Object asset) =>
            {
                texture = asset as Texture;
                onLoaded(texture);
            });
        }
    }
}
