/*
 * A config row keyed by entry through GetKey; Creature and CreatureLoader2 find it by the
 * creature's entry through TemplateDict.
 */
using System;

/// <summary>
/// A creature's name, look and rank.
/// </summary>
[Serializable]
[GameDataSet.ConfigStructAttr]
public class CreatureTemplate : ITemplate<int>
{
    public int entry;
    public string name;
    /// <summary>
    /// CreatureLoader2 loads the AvatarTemplate row with this key as the model; without that row
    /// the creature is a bare object.
    /// </summary>
    public int avatarEntry;
    public int job;
    public int level;
    public int quality;
    /// <summary>
    /// Holds a Fuben_RANKTYPE value; Creature.Start makes the creature a boss when it equals
    /// FUBEN_RANKTYPE_BOSS (5).
    /// </summary>
    public int rank;
    public int star;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}
