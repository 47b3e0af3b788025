/*
 * Sets up a demo sea battle for the player's ships. Start marks the fight mode, appends
 * warriorCount identical cards to the battle manager's card list, and starts a coroutine. That
 * coroutine reserves one empty slot per card in the shared ship list and requests each ship
 * asynchronously. Each load callback places its ship at a stage-0 start transform, binds combat
 * data built from the card, stores the ship in its slot, and gives it a HUD panel and an AI chosen
 * by ship type. Spawned and skipped slots share one counter, and the coroutine opens the fight
 * panel once that counter equals the card count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControllerDemoBattle2 : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy; a later instance's Awake overwrites it.
    /// </summary>
    public static ControllerDemoBattle2 Instance;

    public int curSubStageIndex { get; set; }

    /// <summary>
    /// Reads and writes go straight to the battle manager's list, so the ships placed here are the
    /// ones the rest of the battle sees.
    /// </summary>
    public List<ShipWarrior> shipList
    {
        get { return BattleMgr.Instance.listSelfShip; }
        set { BattleMgr.Instance.listSelfShip = value; }
    }
    public bool isBattleBegin { get; set; }
    /// <summary>
    /// Every card built in BuildCards gets these captain and ship entries; warriorCount sets how
    /// many cards are built.
    /// </summary>
    public int captainEntry;
    public int shipEntry;
    public int warriorCount;
    public Transform destTransform;

    /// <summary>
    /// Only stages[0] is read, for its start transforms.
    /// </summary>
    public DemoSubStage[] stages;
    /// <summary>
    /// Counts slots that are finished, whether a ship arrived or the slot was skipped.
    /// </summary>
    private int SpawnWarriorNum = 0;
    /// <summary>
    /// Turns true once the counter equals the card count; PlaySpawnShip polls it.
    /// </summary>
    private bool isAllSpawned = false;
    #region Unity Event Function

    public virtual void Awake()
    {
        Instance = this;
        isBattleBegin = false;
        curSubStageIndex = 0;

    }

    /// <summary>
    /// Appends to listSelfShipCards without clearing it. Each card gets the same entries, level 99
    /// and fixed stats, and pids run from 1, so warriorCount 3 gives pids 1, 2 and 3. The card and
    /// its captain card point at each other.
    /// </summary>
    void BuildCards()
    {
        for (int i = 0; i < warriorCount; i++)
        {

            ShipCard card = new ShipCard();
            card = new ShipCard();
            card.captainCard = new CaptainCard();
            card.captainCard.entry = captainEntry;
            card.captainCard.shipCard = card;
            card.entry = shipEntry;
            card.finalProperty = new Property();
            card.finalProperty.maxHP = 10000;
            card.finalProperty.curHP = 10000;
            card.finalProperty.damage = 20;
            card.finalProperty.hit = 100;
            card.finalProperty.crit = 40;
            card.level = 99;
            card.pid = i+1;
            BattleMgr.Instance.listSelfShipCards.Add(card);
        }
    }
    private IEnumerator PlaySpawnShip()
    {
        // Resetting the counter lets the equality checks in OnWarriorSkipped and OnWarriorSpawned
        // count this run only.
        SpawnWarriorNum = 0;
        for (int i = 0; i < BattleMgr.Instance.listSelfShipCards.Count; i++)
        {

            // The null placeholder reserves the slot the load callback writes into, and lets the
            // callback's range check on shipList.Count pass for this index.
            shipList.Add(null);
            Spawn(BattleMgr.Instance.listSelfShipCards[i], i);

        }
        // The first yield gives one frame before polling. With zero cards no slot ever reports, so
        // isAllSpawned stays false and the panel is not shown.
        yield return null;
        // Waits until every slot is done; a load that never calls back keeps the panel closed.
        while (isAllSpawned == false)
        {
            yield return null;
        }
        UIUtility.ShowPanel("FightPanel");
    }
    /// <summary>
    /// spawn the player's ship
    /// </summary>
    public void Spawn(ShipCard card, int nIndex)
    {
        // A missing card still counts as a finished slot, so the total can reach the card count.
        if (card == null)
        {
            Debug.LogWarning("card is null");
            OnWarriorSkipped();
            return;
        }
        // Each ship needs its own start transform; an index past the end is logged and skipped,
        // and counted as done.
        if (nIndex > (stages[0].startTransforms.Length - 1))
        {
            Debug.LogError("startTransforms.Length is least then Index: " + nIndex);
            OnWarriorSkipped();
            return;
        }

        // The slot index picks the start transform: index 2 uses startTransforms[2], the third
        // one.
        Vector3 leaderPos = stages[0].startTransforms[nIndex].position; //npc's pos is start pos      
        Quaternion leaderRot = stages[0].startTransforms[nIndex].rotation;

        // The lambda runs when the load completes; ship placement, data binding and counting all
        // happen there.
        ShipLoader.LoadShipWarriorAsyn(card, leaderPos, leaderRot, (ship) =>
        {
            if (ship == null)
            {
                OnWarriorSkipped();
                return;
            }
            // A ship whose slot does not exist is destroyed and does not advance the counter.
            if (nIndex >= shipList.Count)
            {
                Debug.LogError("nIndex is out of range :" + nIndex);
                Destroy(ship.gameObject);
                return;
            }


            // Combat data is built with the default multiplier of 1, so the ship gets the card's
            // stats unscaled.
            ship.BindCombatData(GetShipCardCombatData(card));

            // A slot holds one ship; an earlier occupant is destroyed at once before the new ship
            // takes its place.
            if (shipList[nIndex] != null)
            {
                GameObject.DestroyImmediate(shipList[nIndex].gameObject);
            }

            shipList[nIndex] = ship;

            HudTarget targetHud = ship.GetComponent<HudTarget>();
            if(targetHud != null)
            {
                // Automatic HUD creation is turned off and the panel is created here by name.
                targetHud.autoCreateHudPanel = false;
                targetHud.CreateHudPanel("NormalShipHudPanel");
            }
            OnWarriorSpawned(card, ship, nIndex);
        });
    }

    /// <summary>
    /// A slot that gets no ship (no card, no start transform or a failed load) counts as spawned,
    /// so the fight panel opens with the ships there are.
    /// </summary>
    private void OnWarriorSkipped()
    {
        SpawnWarriorNum++;
        // The check is for equality, so isAllSpawned is set once, when the last slot reports.
        if (SpawnWarriorNum == BattleMgr.Instance.listSelfShipCards.Count)
            isAllSpawned = true;
    }

    /// <summary>
    /// 战士生成好后的处理
    /// </summary>
    private void OnWarriorSpawned(ShipCard warriorCard, Ship ship, int nIndex, bool isHelper = false)
    {
        // Team 0 is the side every player unit in these controllers is put on.
        ship.friendlyHpBar = true;     
        ship.team = 0;
        // The counter advances before the AI is attached, so the last callback may set
        // isAllSpawned in this same call.
        SpawnWarriorNum++;
        ship.invincible = false;
        ship.navAgent.enabled = true;

        if (SpawnWarriorNum == BattleMgr.Instance.listSelfShipCards.Count)
            isAllSpawned = true;

        StateMachineShipAI shipAI = null;

        // Melee and ranged ships get their matching state AI; any other ship type gets none and
        // keeps its current ai value.
        if (ship.shipType == ShipType.Melee)
            shipAI = ship.gameObject.AddComponent<MeleeShipStateAI>();
        else if (ship.shipType == ShipType.Ranged)
            shipAI = ship.gameObject.AddComponent<RangedShipStateAI>();

        if (shipAI != null)
        {
            // The AI and the ship reference each other.
            shipAI.gameunit = ship;
            ship.ai = shipAI;
        }
    }

    public virtual void Start()
    {
        GameMode.fightMode = Fight_Mode.SEAPVE;
        
        // Cards are built before the coroutine starts because PlaySpawnShip loops over their
        // count.
        BuildCards();

        StartCoroutine(PlaySpawnShip());

    }
   
    public virtual void OnDestroy()
    {
        Instance = null;
    }

    #endregion Unity Event Function
    /// <summary>
    /// Copies each stat from card.finalProperty, scaling most by multiplier; speed, ragePoint and
    /// BuffDmgUp are copied unscaled. A card with no finalProperty yields default data.
    /// </summary>
    public virtual GameUnitCombatData GetShipCardCombatData(ShipCard card, float multiplier = 1f)
    {

        GameUnitCombatData ret = new GameUnitCombatData();

        if (card.finalProperty == null)
        {
            return ret;
        }

        multiplier *= 1f;

        // hp first takes the scaled maxHP and is replaced below by curHP when curHP lies in range.
        // With maxHP 10000, multiplier 2 and curHP 10000, maxHp becomes 20000 and hp ends at
        // 10000.
        ret.hp = card.finalProperty.maxHP;
        ret.hp *= multiplier;

        ret.maxHp = card.finalProperty.maxHP;
        ret.maxHp *= multiplier;

        ret.damage = card.finalProperty.damage;
        ret.damage *= multiplier;

        ret.armor = card.finalProperty.armor;
        ret.armor *= multiplier;

        ret.crit = card.finalProperty.crit;
        ret.crit *= multiplier;

        ret.dodge = card.finalProperty.dodge;
        ret.dodge *= multiplier;

        ret.critDmgRatio = card.finalProperty.critDmgRatio;
        ret.critDmgRatio *= multiplier;

        ret.hpSteal = card.finalProperty.hpSteal;
        ret.hpSteal *= multiplier;

        ret.dmgPower = card.finalProperty.dmgPower;
        ret.dmgPower *= multiplier;

        ret.dmgReduction = card.finalProperty.dmgReduction;
        ret.dmgReduction *= multiplier;

        ret.armorReduction = card.finalProperty.armorReduction;
        ret.armorReduction *= multiplier;

        ret.speed = card.finalProperty.speed;
        ret.hit = card.finalProperty.hit;
        ret.hit *= multiplier;

        ret.finaldmgUp = card.finalProperty.FinalDmgUp;
        ret.finaldmgUp *= multiplier;

        ret.finaldmgDown = card.finalProperty.FinalDmgDown;
        ret.finaldmgDown *= multiplier;

        ret.Resist = card.finalProperty.Resist;
        ret.Resist *= multiplier;

        ret.physicdef = card.finalProperty.PhysicDef;
        ret.physicdef *= multiplier;

        ret.magicdef = card.finalProperty.MagicDef;
        ret.magicdef *= multiplier;

        ret.StormDefence = card.finalProperty.StormDefence;
        ret.StormDefence *= multiplier;

        ret.StrategyDefence = card.finalProperty.StrategyDefence;
        ret.StrategyDefence *= multiplier;

        ret.NaturalDefence = card.finalProperty.NaturalDefence;
        ret.NaturalDefence *= multiplier;

        ret.CareerDefDec = card.finalProperty.CareerDefDec;
        ret.CareerDefDec *= multiplier;

        // The cast truncates the rage value toward zero.
        ret.ragePoint = (int)card.finalProperty.ragePoint;
        // lastAttend starts at the lowest float value.
        ret.lastAttend = float.MinValue;

        ret.BuffDmgUp = card.finalProperty.BuffDmgUp;

        // A curHP outside 0..maxHp, such as -1, leaves hp at the scaled maximum.
        if (card.finalProperty.curHP >= 0 && card.finalProperty.curHP <= ret.maxHp)
        {
            ret.hp = card.finalProperty.curHP;
        }

        return ret;
    }
}
