using System;

/// <summary>
/// Asset path markers on config columns. They are passive: they only tell a reader which columns
/// name assets.
/// </summary>
public class AssetManager
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AssetPathAttr : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SceneAssetPathAttr : Attribute
    {
    }
}
