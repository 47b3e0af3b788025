using UnityEngine;

/// <summary>
/// A creature of a stage: its row in CreatureTemplate and its stats from the
/// CreatureCombatPropTemplate row of combatPropId. It fights on the creatures' side.
/// </summary>
public class Creature : GameUnit
{
    public int creatureEntry;
    public int combatPropId;
    /// <summary>
    /// The spawn entry the creature's loot comes from; -1 for a boss with its own loot.
    /// </summary>
    public float lootWeight;
    /// <summary>
    /// Seconds the body stays after death.
    /// </summary>
    public float deadDisappearTime = 3f;
    public bool canRotate = true;
    public bool isInPreLoader;

    protected override void Awake()
    {
        base.Awake();
        if (_team == -1)
        {
            _team = (int)CombatUnitTeams.Creature;
        }
    }

    public CreatureTemplate templateData
    {
        get
        {
            CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
            return template != null ? template : new CreatureTemplate();
        }
    }

    protected override void Start()
    {
        base.Start();
        IsBoss = templateData.rank == (int)EnemyConfig.Fuben_RANKTYPE.FUBEN_RANKTYPE_BOSS;
    }

    public override int job
    {
        get { return templateData.job; }
    }

    /// <summary>
    /// Stats from the combat prop row; stats bound before, or without a row, and hit points given
    /// before (the server's club boss) as the base keeps them.
    /// </summary>
    protected override void ResetCombatProperties()
    {
        CreatureCombatPropTemplate prop = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
        if (prop == null || combatData != null)
        {
            base.ResetCombatProperties();
            return;
        }
        GameUnitCombatData data = new GameUnitCombatData();
        data.hp = prop.maxHp;
        data.maxHp = prop.maxHp;
        data.damage = prop.damage;
        data.armor = prop.armor;
        data.crit = prop.crit;
        data.dodge = prop.dodge;
        data.critDmgRatio = prop.critDmgRatio;
        data.StormDefence = prop.StormDefence;
        data.StrategyDefence = prop.StrategyDefence;
        data.NaturalDefence = prop.NaturalDefence;
        data.CareerDefDec = prop.CareerDefDec;
        if (maxHp > 0f)
        {
            data.maxHp = maxHp;
            data.hp = hp > 0f ? hp : maxHp;
        }
        BindCombatData(data);
    }

    /// <summary>
    /// A new maximum; hp is kept within it.
    /// </summary>
    public void SetMaxHp(float value)
    {
        maxHp = value;
        hp = Mathf.Min(hp, maxHp);
    }

    public void SetMoveSpeed(float speed)
    {
        MoveSpeed = speed;
    }

    protected override void OnDead()
    {
        base.OnDead();
        Destroy(gameObject, deadDisappearTime);
    }
}
