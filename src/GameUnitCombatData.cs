/// <summary>
/// A unit's combat stats for one fight: hit points, attack and the defences. BindCombatData puts
/// them on a unit.
/// </summary>
public class GameUnitCombatData
{
    public float hp;
    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float dodge;
    public float critDmgRatio;
    public float hpSteal;
    public float dmgPower;
    public float dmgReduction;
    public float armorReduction;
    public float speed;
    public float hit;
    public float finaldmgUp;
    public float finaldmgDown;
    public float Resist;
    public float physicdef;
    public float magicdef;
    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;
    public float lastAttend;
    public int ragePoint;
    public int BuffDmgUp;

    /// <summary>
    /// The stats are the defaults, not read from a card or table.
    /// </summary>
    public bool isDefault;

    /// <summary>
    /// A fresh set of default stats each call, so a unit may change its own.
    /// </summary>
    public static GameUnitCombatData GetDefault()
    {
        GameUnitCombatData data = new GameUnitCombatData();
        data.hp = 100f;
        data.maxHp = 100f;
        data.damage = 10f;
        data.critDmgRatio = 1.5f;
        data.hit = 1f;
        data.isDefault = true;
        return data;
    }
}
