/*
 * Defines warrior stat records per card and quality, and a data class that indexes them by card
 * and then by quality while tracking the highest quality seen. Lookups return a record's stats,
 * its soul requirement, soul progress as a fraction, or whether a quality is the card's top one.
 * Switch tables map a quality number, first capped at maxQuality, to a tier from 0 to 4, a step
 * within that tier, a tier color and locked-spell description keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class WarriorQualityTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int quality;
    public int soul;
    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float critDmgRatio;
    public float dodge;
    public float maxHpGain;
    public float damageGain;
    public float armorGain;
	public float critGain;
	public float critDmgRatioGain;
	public float dodgeGain;
    public string desc;
    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}

public class WarriorQualityTemplateData : TemplateDict<int, WarriorQualityTemplate>
{
    public static int MaxQualityLV = 4;
    /// <summary>
    /// Starts at -1 so any record raises it. Until records are loaded, the switch methods cap every
    /// quality to -1 and fall through to their default branch.
    /// </summary>
    public static int maxQuality = -1;
    /// <summary>
    /// Maps each card to a map from quality to record; a repeated card and quality pair keeps the
    /// later row.
    /// </summary>
    private static Dictionary<int, Dictionary<int, WarriorQualityTemplate>> matchPropTemplate = new Dictionary<int, Dictionary<int, WarriorQualityTemplate>>();
    protected override void OnRowFinished(WarriorQualityTemplate template)
    {
        base.OnRowFinished(template);

        if (template.quality > maxQuality)
            maxQuality = template.quality;

        Dictionary<int, WarriorQualityTemplate> match = null;
        matchPropTemplate.TryGetValue(template.card, out match);
        if (match == null)
        {
            match = new Dictionary<int, WarriorQualityTemplate>();
            matchPropTemplate.Add(template.card, match);
        }

        if (match.ContainsKey(template.quality))
            match[template.quality] = template;
        else
            match.Add(template.quality, template);
    }
    /// <summary>
    /// For a known card, returns a one-element array holding the soul value of that quality's
    /// record, or 0 if the quality is missing. An unknown card gives an empty array.
    /// </summary>
    public static int[] GetQualityExpArray(int entry, int quality)
    {
        List<int> ret = new List<int>();
        Dictionary<int, WarriorQualityTemplate> match = null;
        matchPropTemplate.TryGetValue(entry, out match);
        if (match == null)
        {
            return ret.ToArray();
        }

        // Scanning Values finds the same record a direct lookup would, since the inner map is
        // keyed by quality.
        foreach (WarriorQualityTemplate template in match.Values)
        {
            if (template.quality != quality)
                continue;
            ret.Add(template.soul);
            break;
        }
        if (ret.Count <= 0)
            ret.Add(0);
        return ret.ToArray();
    }
    public static WarriorQualityTemplate GetProperty(int entry, int quality)
    {
        Dictionary<int, WarriorQualityTemplate> match = null;
        matchPropTemplate.TryGetValue(entry, out match);
        if (match == null)
        {
            return null;
        }
        WarriorQualityTemplate ret = null;
        match.TryGetValue(quality, out ret);
        return ret;
    }
    /// <summary>
    /// Unknown cards count as already at maximum. Otherwise qualLV is compared with the card's
    /// highest quality; because max starts at 0, a card whose qualities are all negative treats 0
    /// as its top.
    /// </summary>
    public static bool IsMaxQualityLevel(int entry, int qualLV)
    {
        Dictionary<int, WarriorQualityTemplate> match = null;
        matchPropTemplate.TryGetValue(entry, out match);
        if (match == null)
        {
            return true;
        }
        int max = 0;
        foreach (var template in match.Values)
        {
            if (template.quality > max)
                max = template.quality;
        }
        if (qualLV >= max)
            return true;
        return false;
    }
    /// <summary>
    /// Divides soul by the record's soul requirement; for example, 30 of 120 gives 0.25. Values
    /// above 1 are not clamped, and a missing record gives 0.
    /// </summary>
    public static float GetSoulBarValue(int entry, int quality, int soul)
    {
        WarriorQualityTemplate template = GetProperty(entry, quality);
        if (template == null)
            return 0;
        return (float)soul / template.soul;
    }

    /// <summary>
    /// Qualities 1-2 give the green key, 3-5 blue, 6-8 violet and 9-12 golden; 0, negatives and
    /// values above 12 give an empty string. Capping first means a quality above every loaded
    /// record is treated as the top loaded one, so 15 with maxQuality 10 gives the golden key. The
    /// other switch methods cap the same way.
    /// </summary>
    public static string GetLockActiveSpellDescKey(int quality)
    {
        if (quality > maxQuality)
            quality = maxQuality;
        switch (quality)
        {
            case 0:
                return string.Empty;
            case 1:
                return "ui_lock_acti_spell_desc_green";
            case 2:
                return "ui_lock_acti_spell_desc_green";
            case 3:
                return "ui_lock_acti_spell_desc_blue";
            case 4:
                return "ui_lock_acti_spell_desc_blue";
            case 5:
                return "ui_lock_acti_spell_desc_blue";
            case 6:
                return "ui_lock_acti_spell_desc_violet";
            case 7:
                return "ui_lock_acti_spell_desc_violet";
            case 8:
                return "ui_lock_acti_spell_desc_violet";
            case 9:
                return "ui_lock_acti_spell_desc_golden";
            case 10:
                return "ui_lock_acti_spell_desc_golden";
            case 11:
                return "ui_lock_acti_spell_desc_golden";
            case 12:
                return "ui_lock_acti_spell_desc_golden";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Uses the same quality bands as GetLockActiveSpellDescKey but returns the passive spell keys.
    /// </summary>
    public static string GetLockPassiveSpellDescKey(int quality)
    {
        if (quality > maxQuality)
            quality = maxQuality;
        switch (quality)
        {
            case 0:
                return string.Empty;
            case 1:
                return "ui_lock_pass_spell_desc_green";
            case 2:
                return "ui_lock_pass_spell_desc_green";
            case 3:
                return "ui_lock_pass_spell_desc_blue";
            case 4:
                return "ui_lock_pass_spell_desc_blue";
            case 5:
                return "ui_lock_pass_spell_desc_blue";
            case 6:
                return "ui_lock_pass_spell_desc_violet";
            case 7:
                return "ui_lock_pass_spell_desc_violet";
            case 8:
                return "ui_lock_pass_spell_desc_violet";
            case 9:
                return "ui_lock_pass_spell_desc_golden";
            case 10:
                return "ui_lock_pass_spell_desc_golden";
            case 11:
                return "ui_lock_pass_spell_desc_golden";
            case 12:
                return "ui_lock_pass_spell_desc_golden";
            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Groups qualities into tiers: 0 is tier 0, 1-2 tier 1, 3-5 tier 2, 6-8 tier 3 and 9-12 tier
    /// 4. These bands match the spell key methods, and any other value gives 0.
    /// </summary>
    public static int GetQualityLevel(int quality)
    {
        if (quality > maxQuality)
            quality = maxQuality;
        switch (quality)
        {
            case 0:
                return 0;
            case 1:
                return 1;
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 2;
            case 5:
                return 2;
            case 6:
                return 3;
            case 7:
                return 3;
            case 8:
                return 3;
            case 9:
                return 4;
            case 10:
                return 4;
            case 11:
                return 4;
            case 12:
                return 4;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Gives the position within the tier from GetQualityLevel, counting from 0. For example,
    /// quality 7 is the second step of tier 3 and returns 1, while 12 is the fourth step of tier 4
    /// and returns 3.
    /// </summary>
    public static int GetQualitySubLevel(int quality)
    {
        if (quality > maxQuality)
            quality = maxQuality;
        switch (quality)
        {
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 0;
            case 4:
                return 1;
            case 5:
                return 2;
            case 6:
                return 0;
            case 7:
                return 1;
            case 8:
                return 2;
            case 9:
                return 0;
            case 10:
                return 1;
            case 11:
                return 2;
            case 12:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Tiers 0 to 4 map to white, green, blue, magenta and yellow as RGB with full alpha; unknown
    /// tiers fall back to white.
    /// </summary>
    public static Color GetQualityColor(int quality)
    {
        int level = GetQualityLevel(quality);
        switch (level)
        {
            case 0:
                return new Color(1f, 1f, 1f);
            case 1:
                return new Color(0f, 1f, 0f);
            case 2:
                return new Color(0f, 0f, 1f);
            case 3:
                return new Color(1f, 0f, 1f);
            case 4:
                return new Color(1f, 1f, 0f);
            default:
                return new Color(1f, 1f, 1f);
        }
    }
}
