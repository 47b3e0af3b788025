/*
 * Declares a serializable star cost record keyed by level, holding star, gold, min, max and rate
 * values.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class WarriorStarCostTemplate : ITemplate<int>
{
    public int level;
    public int star;
    public int gold;
    public int min;
    public int max;
    public int rate;
    public void Init()
    {
    }
    public int GetKey()
    {
        return level;
    }
}
