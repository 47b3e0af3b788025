/*
 * Defines warrior card records, and a data class that collects each distinct entry into allEntrys.
 * Init splits the avatar, fashion and featureID strings on ',' into int arrays. The avatar getters
 * turn a quality level into an avatar id through GetAvatarByIndex and then look up the
 * AvatarTemplate. The job and card icon getters look up a UITextureTemplate by jobIcon or
 * cardIcon. These getters return an empty string when no record is found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class WarriorCardTemplate : ITemplate<int>
{
    public int entry;
    public string name = string.Empty;
    public int sex;
    public string avatar = string.Empty;
    [NonSerialized]
    public int[] avatarArray;
    public string fashion = string.Empty;
    [NonSerialized]
    public int[] fashionArray;
    [AssetManager.AssetPathAttr]
    public string warriorPath;
    public int weapon;
    public int weapon2;
    public float actionValue;
    public int job;
    public string jobName;
    [AssetManager.AssetPathAttr]
    public string jobIcon;
    [AssetManager.AssetPathAttr]
    public string cardIcon;
    public string featureID;
    [NonSerialized]
    public int[] featureArray;
    public int compound;
    public int resolve;
    public string desc;
    public string remark;
    public void Init()
    {
        avatarArray = TypeParser.ParseArray<int>(avatar, ',');
        fashionArray = TypeParser.ParseArray<int>(fashion, ',');
        featureArray = TypeParser.ParseArray<int>(featureID, ',');
    }
    public int GetKey()
    {
        return entry;
    }
    /// <summary>
    /// qualityLV is used directly as the index into avatarArray, so levels past its end fall back
    /// to the first avatar.
    /// </summary>
    public AvatarTemplate GetAvatarTemplate(int qualityLV)
    {
        return TemplateDict<int, AvatarTemplate>.GetTemplate(GetAvatarByIndex(qualityLV));
    }
    public string GetAvatarPath(int qualityLV)
    {
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(GetAvatarByIndex(qualityLV));
        return template == null ? string.Empty : template.avatarPath;
    }
    public string GetWarriorIcon(int qualityLV)
    {
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(GetAvatarByIndex(qualityLV));
        return template == null ? string.Empty : template.iconPath;
    }
    public string GetWarriorHalfIcon(int qualityLV)
    {
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(GetAvatarByIndex(qualityLV));
        return template == null ? string.Empty : template.halfIcon;
    }
    public string GetWarriorHalfBGIcon(int qualityLV)
    {
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(GetAvatarByIndex(qualityLV));
        return template == null ? string.Empty : template.halfBGIcon;
    }
    /// <summary>
    /// jobIcon holds a texture name, not a path; the path comes from the matching
    /// UITextureTemplate.
    /// </summary>
    public string GetWarriorJobIcon()
    {
        UITextureTemplate template = TemplateDict<string, UITextureTemplate>.GetTemplate(jobIcon);
        return template == null ? string.Empty : template.assetPath;
    }
    public string GetWarriorCardIcon()
    {
        UITextureTemplate template = TemplateDict<string, UITextureTemplate>.GetTemplate(cardIcon);
        return template == null ? string.Empty : template.assetPath;
    }
    /// <summary>
    /// A missing or empty array gives 0, and an index at or past the end gives the first avatar.
    /// For example, avatars 11 and 12 with index 5 give 11.
    /// </summary>
    public int GetAvatarByIndex(int index)
    {
        if (avatarArray == null || avatarArray.Length == 0)
            return 0;
        if (avatarArray.Length <= index)
            return avatarArray[0];
        return avatarArray[index];
    }
    /// <summary>
    /// Unlike GetAvatarByIndex, an index past the end gives 0 rather than the first fashion.
    /// </summary>
    public int GetFashionByIndex(int index)
    {
        if (fashionArray == null || fashionArray.Length <= index)
            return 0;
        return fashionArray[index];
    }
}

public class WarriorCardTemplateData : TemplateDict<int, WarriorCardTemplate>
{
    /// <summary>
    /// Holds each distinct entry once, in the order first seen. It is static and not cleared here.
    /// </summary>
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(WarriorCardTemplate template)
    {
        if (allEntrys.Contains(template.entry))
            return;
        allEntrys.Add(template.entry);
    }
}
