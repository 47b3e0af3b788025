/*
 * Difficulty rows keyed by entry, holding a combat power cap, spawn description strings and combat
 * prop ids; the data class relies entirely on the TemplateDict base.
 */
using UnityEngine;
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class PvP2DifficultyTemplate : ITemplate<int>
{
    public int     entry;
    public int combatPowerMax;
    /// <summary>
    /// The spawn fields stay raw strings; nothing here parses them.
    /// </summary>
    public string playerCreatureSpawn;
    public string CreatureSpawn;
    public string bossSpawn;
    public string neutralSpawnOption0;
    public string neutralSpawnOption1;
    public string neutralSpawnOption2;
    public string neutralSpawnOption3;
    public int baseCombatPropId;
    public int towerCombatPropId;
    public int trapDummyCombatPropId;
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

public class PvP2DifficultyTemplateData : TemplateDict<int, PvP2DifficultyTemplate>
{

}
