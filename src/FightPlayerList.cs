/*
 * Groups the two sides of one fight: a leader id, the player's own FightPlayer list and the enemy
 * list. The properties only pass through to the public fields, so code that reads or assigns
 * either path shares the same list objects.
 */
using System.Collections.Generic;

public class FightPlayerList
{
    public long leaderid;
    public List<FightPlayer> _FightPlayers;
    public List<FightPlayer> _EnemyFightPlayers;

    /// <summary>
    /// 己方玩家列表
    /// </summary>
    /// <value>The fight players.</value>
    public List<FightPlayer> FightPlayers 
    {
        get 
        {
            return this._FightPlayers;
        }
        set 
        {
            this._FightPlayers = value;
        }
    }
    /// <summary>
    /// 敌方玩家列表
    /// </summary>
    /// <value>The enemy fight players.</value>
    public List<FightPlayer> EnemyFightPlayers 
    {
        get 
        {
            return this._EnemyFightPlayers;
        }
        set 
        {
            this._EnemyFightPlayers = value;
        }
    }
}
