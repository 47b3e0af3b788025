using UnityEngine;

public enum LevelTypes
{
    None,
    Stage,
    GuideStage,
    TreasureStage,
    ClubStage,
    WorldBoss,
    Tournament,
}

/// <summary>
/// A level in play: its type, start time and pause state. LevelLoader starts, ends, summarizes and
/// destroys it; the subclasses load their scenes in OnStart and leave them in OnDestroy.
/// </summary>
public abstract class LevelBase
{
    /// <summary>
    /// How a level is left; OnDestroy receives it boxed.
    /// </summary>
    public enum LeaveTypes
    {
        Leave,
        Retry,
        RetWBScene,
    }

    protected LevelTypes levelType = LevelTypes.None;

    /// <summary>
    /// Start time in whole seconds and in seconds of game time; pausing moves both forward so the
    /// paused time does not count.
    /// </summary>
    protected int startTime;
    protected float fstartTime;
    private float pauseTime;

    public LevelTypes LevelType
    {
        get { return levelType; }
    }

    public bool IsStart { get; set; }

    public bool IsPaused { get; private set; }

    /// <summary>
    /// Whole seconds since the start, not counting the current pause.
    /// </summary>
    public int ElapsedTime
    {
        get
        {
            float now = IsPaused ? pauseTime : Time.time;
            return Mathf.Max(0, (int)now - startTime);
        }
    }

    /// <summary>
    /// Seconds left to finish the mission; -1 means no limit.
    /// </summary>
    public virtual int missionLeftTime
    {
        get { return -1; }
    }

    private System.Collections.Generic.Dictionary<WarriorCard, WarriorCombatData> combatDataCache = new System.Collections.Generic.Dictionary<WarriorCard, WarriorCombatData>();

    /// <summary>
    /// Whether the ordinary creature AI runs in a level several players share: Lua stops the world
    /// and club bosses' AI; each level starts with it on.
    /// </summary>
    public static bool IsNormalCreatureAIOn = true;

    /// <summary>
    /// A fight with other players over the network: the GvE fight, whose scene holds ControllerGvE,
    /// or the world battle, whose scene holds ControllerPKBattle.
    /// </summary>
    public static bool IsMultiPlayerLevel()
    {
        return ControllerGvE.Instance != null || ControllerPKBattle.Instance != null;
    }

    /// <summary>
    /// The level in play is a world boss level.
    /// </summary>
    public static bool IsWorldBossLevel()
    {
        return LevelLoader.Instance.CurLevel is LevelWorldBoss;
    }

    /// <summary>
    /// The card's stats for this level, times multiplier; made once per card and kept, so a unit
    /// that loads again fights on with the same data.
    /// </summary>
    public WarriorCombatData GetWarriorCombatData(WarriorCard card, float multiplier)
    {
        WarriorCombatData data;
        if (combatDataCache.TryGetValue(card, out data))
        {
            return data;
        }
        if (card.finalProperty == null)
        {
            card.BuildProperty();
        }
        Property prop = card.finalProperty ?? new Property();
        data = new WarriorCombatData();
        data.maxHp = prop.maxHP * multiplier;
        data.hp = data.maxHp;
        data.damage = prop.damage * multiplier;
        data.armor = prop.armor;
        data.crit = prop.crit;
        data.hit = prop.hit;
        data.dodge = prop.dodge;
        data.speed = prop.speed;
        data.critDmgRatio = prop.critDmgRatio;
        data.hpSteal = prop.hpSteal;
        data.dmgPower = prop.dmgPower;
        data.dmgReduction = prop.dmgReduction;
        data.armorReduction = prop.armorReduction;
        if (data.maxHp <= 0f)
        {
            GameUnitCombatData defaults = GameUnitCombatData.GetDefault();
            data.maxHp = defaults.maxHp;
            data.hp = defaults.hp;
            data.damage = defaults.damage;
        }
        combatDataCache[card] = data;
        return data;
    }

    /// <summary>
    /// The captain of the player's team; null without a player.
    /// </summary>
    public WarriorCard GetCaptainWarriorCard()
    {
        return Player.mainPlayer == null ? null : Player.mainPlayer.captainWarriorCard;
    }

    public void Start()
    {
        startTime = (int)Time.time;
        fstartTime = Time.time;
        IsPaused = false;
        IsStart = true;
        IsNormalCreatureAIOn = true;
        OnStart();
    }

    public void End()
    {
        if (!IsStart)
        {
            return;
        }
        IsStart = false;
        OnEnd();
    }

    /// <summary>
    /// Ends the level without a normal finish (time out, escape) and lets it report the result.
    /// </summary>
    public void Summarize(object param)
    {
        IsStart = false;
        OnSummarize(param);
    }

    public void Destroy(object param)
    {
        IsStart = false;
        OnDestroy(param);
    }

    public void Pause()
    {
        if (IsPaused)
        {
            return;
        }
        IsPaused = true;
        pauseTime = Time.time;
    }

    public void Resume()
    {
        if (!IsPaused)
        {
            return;
        }
        IsPaused = false;
        float paused = Time.time - pauseTime;
        startTime += (int)paused;
        fstartTime += paused;
    }

    /// <summary>
    /// Called every frame while the level runs and is not paused.
    /// </summary>
    public virtual void OnTimer(float diff)
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnEnd()
    {
    }

    protected virtual void OnSummarize(object param)
    {
    }

    protected virtual void OnDestroy(object param)
    {
    }
}
