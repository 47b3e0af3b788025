/*
 * Describes one mount card and derives all its stats from two template tables keyed by its rank.
 * Assigning a new rank reloads the rank template, the train template and the localized name. If
 * the card belongs to the main player, that player's properties are also rebuilt. Every stat
 * accessor falls back to 0, an empty value or null while a template is missing. The trained
 * fields, compared with the train template's caps, decide whether the card may advance to its next
 * rank.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class MountCard
{
    public int pid;
    public IncrField blessPoint = new IncrField();
    public int maxHpTrained;
    public int damageTrained;
    public int armorTrained;
    public int critTrained;
    public int dodgeTrained;
    /// <summary>
    /// Fields are zero-initialized, so a card whose rank is never assigned a value other than 0
    /// never reaches OnChangeRank and keeps null templates, an empty name and all-zero stats.
    /// </summary>
    private int _level;
    private int _rank;
    private int _blessPoint;
    private string _mountName;
    private MountCardTrainTemplate mountCardTrainTemplate;
    private MountCardRankTemplate mountCardRankTemplate;

    /// <summary>
    /// get or set Mount rank.
    /// </summary>
    public int rank
    {
        get
        {
            return this._rank;
        }

        set
        {
            // Assigning the current value again returns early, so repeated assignments do not
            // reload templates or rebuild the main player's properties.
            if (this._rank == value) return;
            this._rank = value;
            this.OnChangeRank();
        }
    }

    public string mountName
    {
        get
        {
            return this._mountName;
        }
    }

    /// <summary>
    /// 是否可以进阶
    /// </summary>
    public bool isNextRankReady
    {
        // Advancing needs both conditions: a rank below the table maximum and every trained
        // attribute at its cap. A card already at maxRank is never ready, whatever its training.
        get { return rank < MountCardRankTemplateData.maxRank && trainAttrMax; }
    }

    /// <summary>
    /// 是否都阶满属性
    /// </summary>
    public bool trainAttrMax
    {
        get {
            // Each of the five trained values must reach its cap from the train template. While
            // that template is null every cap reads 0, so any non-negative trained values pass.
            return armorTrained >= maxArmorTrained && maxHpTrained >= maxMaxHpTrained && damageTrained >= maxDamageTrained && critTrained >= maxCritTrained && dodgeTrained >= maxDodgeTrained;
        }
    }
    
    public string avatarPath
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.avatarPath : string.Empty; }
    }    
        
    public int maxHp
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.maxHp : 0; }
    }

    public int damage
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.damage : 0; }
    }

    public int armor
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.armor : 0; }
    }

    public int crit
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.crit : 0; }
    }

    public int dodge
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.dodge : 0; }
    }

    public int minBlessPoint
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.minBlessPoint : 0; }
    }

    public int maxBlessPoint
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.maxBlessPoint : 0; }
    }

    public int disMountEffect
    {
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.disMountEffect : 0; }
    }

    public Dictionary<int, int> consumeMap
    {
        // Without a rank template a new empty dictionary is returned on each read, so callers can
        // iterate without a null check. Changes made to that dictionary are not kept.
        get { return mountCardRankTemplate != null ? mountCardRankTemplate.consumeList : new Dictionary<int, int>(); }
    }


    /* Train */
    public int maxMaxHpTrained
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.maxHp : 0; }
    }

    public int maxDamageTrained
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.damage : 0; }
    }

    public int maxArmorTrained
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.armor : 0; }
    }

    public int maxCritTrained
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.crit : 0; }
    }

    public int maxDodgeTrained
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.dodge : 0; }
    }

    public int maxHpPerStar
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.maxHpPerStar : 0; }
    }

    public int damagePerStar
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.damagePerStar : 0; }
    }

    public int armorPerStar
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.armorPerStar : 0; }
    }

    public int critPerStar
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.critPerStar : 0; }
    }

    public int dodgePerStar
    {
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.dodgePerStar : 0; }
    }

    public List<KeyValuePair<int, int>> trainConsumeList
    {
        // Unlike the other train accessors this one yields null, not an empty value, when no train
        // template is loaded, so callers must check for null.
        get { return mountCardTrainTemplate != null ? mountCardTrainTemplate.trainConsumeList : null; }
    }

    /// <summary>
    /// call when change rank.
    /// </summary>
    protected void OnChangeRank()
    {
        // Both templates share the rank as their key, so the rank and train data always describe
        // the same rank.
        mountCardRankTemplate = TemplateDict<int, MountCardRankTemplate>.GetTemplate(rank);
        mountCardTrainTemplate = TemplateDict<int, MountCardTrainTemplate>.GetTemplate(rank);
        _mountName = GameLocalization.GetMountName(rank);
        // Only the card whose pid matches the main player's pid triggers a rebuild. Cards of other
        // players, such as parsed opponents, leave the main player's stats untouched.
        if (Player.mainPlayer != null && Player.mainPlayer.pid == pid)
        {
            Player.mainPlayer.BuildAllProperty();
        }
    }

    /// <summary>
    /// 祝福值变化
    /// </summary>
    protected void OnChangeBlessPoint()
    {
    }
}
