/*
 * A configuration row keyed by entry through GetKey that names a model's avatar, material and icon
 * assets; the AssetPathAttr fields mark which strings are asset paths, and Init has nothing to set
 * up.
 */
using System;

/// <summary>
/// A model's asset paths and its icons.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class AvatarTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string avatarPath;
    [AssetManager.AssetPathAttr]
    public string materialPath;
    [AssetManager.AssetPathAttr]
    public string iconPath;
    [AssetManager.AssetPathAttr]
    public string halfIcon;
    [AssetManager.AssetPathAttr]
    public string halfBGIcon;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}
