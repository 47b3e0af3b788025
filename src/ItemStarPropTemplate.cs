/*
 * Star rows for cards, used to turn experience into star levels, compute progress toward the next
 * star and build star label strings. OnRowFinished fills two static stores that every query reads:
 * itemMaxStar, the highest star of any row, and matchPropTemplate, which maps card to star to row.
 * Until rows have been processed, the queries return empty arrays, zero, null or max-star results.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemStarPropTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int star;
    public int exp;
    public int rate;
    public int needLV;
    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float critDmgRatio;
    public float dodge;
    public string desc;
    /// <summary>
    /// 实现ITemplate接口的方法
    /// </summary>
    public void Init()
    {

    }
    /// <summary>
    /// 实现ITemplate接口的方法
    /// 返回该表格模板对应的Key值
    /// </summary>
    /// <returns>Key值</returns>
    public int GetKey()
    {
        return this.entry;
    }
}

public class ItemStarPropTemplateData : TemplateDict<int, ItemStarPropTemplate>
{
    /// <summary>
    /// Starts at -1 and only ever rises, to the largest star seen across all cards;
    /// GetStarLabelText and GetStarByNeedLV use it as the star cap.
    /// </summary>
    public static int itemMaxStar = -1;

    /// <summary>
    /// Outer key is card, inner key is star; a later row with the same card and star replaces the
    /// earlier one.
    /// </summary>
    private static Dictionary<int, Dictionary<int, ItemStarPropTemplate>> matchPropTemplate = new Dictionary<int, Dictionary<int, ItemStarPropTemplate>>();
    protected override void OnRowFinished(ItemStarPropTemplate template)
    {
        base.OnRowFinished(template);

        if (itemMaxStar < template.star)
        {
            itemMaxStar = template.star;
        }

        Dictionary<int, ItemStarPropTemplate> subMatchPropTemplate = null;
        // TryGetValue leaves the out value null for an unseen card, which is what triggers
        // creating the inner map.
        matchPropTemplate.TryGetValue(template.card, out subMatchPropTemplate);
        if (subMatchPropTemplate == null)
        {
            subMatchPropTemplate = new Dictionary<int, ItemStarPropTemplate>();
            matchPropTemplate.Add(template.card, subMatchPropTemplate);
        }

        // A duplicate card and star overwrites instead of letting Add throw.
        if (subMatchPropTemplate.ContainsKey(template.star))
        {
            subMatchPropTemplate[template.star] = template;
        }
        else
        {
            subMatchPropTemplate.Add(template.star, template);
        }
    }

    /// <summary>
    /// Counts how many thresholds from GetStarExpArray the experience reaches, walking them in the
    /// returned order with no sorting and stopping at the first one above exp. Example: thresholds
    /// 0, 100, 300 and exp 150 give 0 passed, 100 passed, then a stop at 300, so the result is 2.
    /// </summary>
    public static int QueryLevelWithExp(int entry, int exp)
    {
        // Zero or negative experience short-circuits to 0; an unknown card also ends at 0 because
        // its threshold array is empty.
        if (exp <= 0)
        {
            return 0;
        }
        int[] expArray = GetStarExpArray(entry);
        int retStar = 0;
        foreach (int expStar in expArray)
        {
            if (exp < expStar)
            {
                break;
            }
            else
            {
                retStar++;
            }
        }
        return retStar;
    }

    /// <summary>
    /// Collects the exp of every star row of the card in the inner dictionary's enumeration order;
    /// an unknown card yields an empty array, never null.
    /// </summary>
    public static int[] GetStarExpArray(int entry)
    {
        List<int> expArray = new List<int>();
        Dictionary<int, ItemStarPropTemplate> subMatchPropTemplate = null;
        matchPropTemplate.TryGetValue(entry, out subMatchPropTemplate);
        if (subMatchPropTemplate == null)
        {
            return expArray.ToArray();
        }
        foreach (ItemStarPropTemplate template in subMatchPropTemplate.Values)
        {
            expArray.Add(template.exp);
        }
        return expArray.ToArray();
    }

    /// <summary>
    /// Returns null when either the card or that star is missing.
    /// </summary>
    public static ItemStarPropTemplate GetProperty(int entry, int star)
    {
        Dictionary<int, ItemStarPropTemplate> subMatchPropTemplate = null;
        matchPropTemplate.TryGetValue(entry, out subMatchPropTemplate);
        if (subMatchPropTemplate == null)
        {
            return null;
        }
        ItemStarPropTemplate ret = null;
        subMatchPropTemplate.TryGetValue(star, out ret);
        return ret;
    }

    /// <summary>
    /// Reports max when no row exists for starLV + 1, so an unknown card also reports true.
    /// </summary>
    public static bool IsMaxStarLevel(int entry, int starLV)
    {
        ItemStarPropTemplate nextProp = GetProperty(entry, starLV + 1);
        return nextProp == null;
    }

    /// <summary>
    /// Returns the fraction of the way from this star's exp to the next star's exp, unclamped.
    /// Example: star exp 100, next 300, exp 200 gives (200 - 100) / (300 - 100) = 0.5. A missing
    /// current row counts as base 0.
    /// </summary>
    public static float GetExpBarValue(int entry, int star, int exp)
    {
        ItemStarPropTemplate prop = GetProperty(entry, star);
        ItemStarPropTemplate nextProp = GetProperty(entry, star + 1);
        // At the top star there is no next row, so the bar reads 0.
        if (nextProp == null)
        {
            return 0f;
        }

        float propExp = prop == null ? 0f : prop.exp;
        float nextPropExp = nextProp == null ? 0f : nextProp.exp;
        // A zero or negative span returns 0 instead of dividing by it.
        if (nextPropExp - propExp <= 0f)
        {
            return 0;
        }
        return (exp - propExp) / (nextPropExp - propExp);

    }

    /// <summary>
    /// Writes one "1" per owned star; at the first position past star it appends "2"s until the
    /// total reaches GetStarByNeedLV. Example: star 2, itemMaxStar 5 and a need-level count of 4
    /// give "11", then 4 - 2 = 2 more, so "1122". If star reaches itemMaxStar, only "1"s are
    /// written.
    /// </summary>
    public static string GetStarLabelText(int entry, int star, int lv)
    {
        string strReturn = string.Empty;
        for (int i = 1; i <= itemMaxStar; ++i)
        {
            if (i > star)
            {
                int lightStarCnt = GetStarByNeedLV(entry, lv);
                // Subtracts the owned stars already written, so the "2"s only cover the stars
                // beyond them.
                lightStarCnt -= strReturn.Length;
                if (lightStarCnt < 0)
                    lightStarCnt = 0;

                for (; lightStarCnt > 0; --lightStarCnt)
                {
                    strReturn += "2";
                }
                break;
            }

            strReturn += "1";
        }
        return strReturn;
    }

    /// <summary>
    /// Counts the card's rows with star above 0 and needLV at most lv, then adds one, capped at
    /// itemMaxStar. Example: rows for stars 1, 2 and 3 needing levels 10, 20 and 30, with lv 25,
    /// count 2 and return 3.
    /// </summary>
    private static int GetStarByNeedLV(int entry, int lv)
    {
        Dictionary<int, ItemStarPropTemplate> subMatchPropTemplate = null;
        matchPropTemplate.TryGetValue(entry, out subMatchPropTemplate);
        if (subMatchPropTemplate == null)
        {
            return 0;
        }

        int retStar = 0;
        foreach (ItemStarPropTemplate template in subMatchPropTemplate.Values)
        {
            if (template.star <= 0 || template.needLV > lv)
            {
                continue;
            }

            retStar++;
        }

        retStar = retStar + 1 > itemMaxStar ? itemMaxStar : retStar + 1;
        return retStar;
    }
}
