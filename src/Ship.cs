/*
 * Sea combat units. Ship extends GameUnit with a speed state machine, ship stats and event
 * callbacks; ShipCreature takes its stats from ship templates, and ShipWarrior reads its level
 * from a ShipCard. UpdateSpeed changes MoveSpeed by acceleration each frame according to
 * curShipState, and UpdateState picks between slowing and full speed from the braking distance to
 * targetPos. Spells are copied from the captain's object, initialised, and announced through
 * onInitSpells. On death the ship sinks at rising speed and is deactivated.
 */
using UnityEngine;
using System.Collections;
using ProtoBuf;

public enum ShipState
{
    /// <summary>
    /// 空闲，没有任何目的
    /// </summary>
    Idle = 0,
    /// <summary>
    /// 加速中
    /// </summary>
    Accelerate = 1,
    /// <summary>
    /// 减速中，朝向目的地
    /// </summary>
    SlowDown = 2,  //Is toward the destination
    /// <summary>
    /// 以最高速度前进
    /// </summary>
    FullSpeed = 3,
}

public enum ShipType
{
    Default = 0, //港台指挥傀儡船（就是一艘小黄人小船）
    Captain = 1, //船长船
    Warrior = 2,//船员船
    Pirate = 3,//海盗船
    Melee = 4, //近战船: circles its target and closes to board
    Ranged = 5, //远程船: circles its target and fires
}

public class Ship:GameUnit
{
    public float maxSpeed = 5f;
    public float acceleration = 2f;
    /// <summary>
    /// Braking destination. RunTo sets it only when bEndStop is true; SlowDownImmediate,
    /// SetTransformImmediate and reaching zero speed clear it.
    /// </summary>
    public Vector3? targetPos = null;
    public float rotateSpeed = 20f;

    /// <summary>
    /// 绿色范围（直接位置距离目的地）
    /// </summary>
    public float greenRange = 30.0f;
    public float greenSpeedRate = 0.8f;

    public float outOfGreenSpeedRate = 0.7f;

    /// <summary>
    /// 蓝色范围（只要多到10米，就是速度极速减慢，以至于停止）
    /// </summary>
    public float blueRange = 20.0f;
    public float blueSpeedRate =0.6f;

    private float _endurance = 0;
    private float _attackFrequency = 1.5f;
    private float _attackRange = 0.0f;
    private float _curSailorLife = 0;
    public MeleeFightGroup fightGroup;

    private ShipState _curShipState = ShipState.Idle;
    public ShipType shipType = ShipType.Default;

    public ShipState curShipState
    {
        get
        {
            return _curShipState;
        }
        set
        {
            _curShipState = value;
        }
    }

    public float endurance
    {
        get
        {
            return _endurance;
        }
        set
        {
            _endurance = value;
        }
    }

    public float maxEndurance
    {
        get;
        set;
    }

    public float attackFrequency
    {
        get
        {
            return _attackFrequency; 
        }
        set
        {
            _attackFrequency = value;
        }
    }

    public float attackRange
    {
        get
        {
            return _attackRange;
        }
        set
        {
            _attackRange = value;
        }
    }

    public float curSailorLife
    {
        get
        {
            return _curSailorLife;
        }
        set
        {
            _curSailorLife = value;
            // Listeners are notified on every assignment, even when the value is unchanged.
            if (onSailorHpChange != null)
            {
                onSailorHpChange();
            }
        }
    }

    public float maxSailorLife
    {
        get;
        set;
    }

    private Captain _captain;
    public Captain captain
    {
        get
        {
            return _captain;
        }
        set
        {
            _captain = value;
            if(onCaptainChange != null)
            {
                onCaptainChange();
            }
        }
    }

    public float spellValue
    {
        get
        {
            // Returns -1 when there is no captain; writes are dropped without one.
            return captain == null ? -1 : captain.spellValue;
        }
        set
        {
            if(captain != null)
            {
                captain.spellValue = value;
            }
        }
    }

    private float _turnSpeed = 0;
    public float turnSpeed
    {
        get
        {
            return _turnSpeed;
        }
        set
        {
            _turnSpeed = value;
        }
    }

    public StateMachineShipAI ai
    {
        get;
        set;
    }

    public System.Action onBattleBegin
    {
        get;
        set;
    }

    public System.Action onSailorHpChange
    {
        get;
        set;
    }

    public System.Action onCaptainChange
    {
        get;
        set;
    }

    public System.Action onInitSpells
    {
        get;
        set;
    }

    public System.Action onDead
    {
        get;
        set;
    }

    public NormalSpellBase captainUltimateSpell
    {
        get;
        set;
    }

    public System.Action<bool> onEnableAI
    {
        get;
        set;
    }

    public void SlowDownImmediate()
    {
        // Clearing the target makes UpdateState return early, so it cannot override the SlowDown
        // state.
        targetPos = null;
        curShipState = ShipState.SlowDown;
    }

    void UpdateState()
    {
        if (!targetPos.HasValue)
        {
            return;
        }

        float distance = (targetPos.Value - transform.position).magnitude;
        // Braking distance is v²/(2a). At MoveSpeed 5 and acceleration 2 it is 0.5 × 25 / 2 =
        // 6.25, so a target farther than 6.25 gives SlowDown and a nearer one gives FullSpeed.
        float minDis = 0.5f * MoveSpeed * MoveSpeed / acceleration;
        if (minDis < distance)
        {
            curShipState = ShipState.SlowDown;
        }
        else
        {
            curShipState = ShipState.FullSpeed;
        }
    }

    void UpdateSpeed()
    {
        switch (curShipState)
        {
            case ShipState.Idle:
                {
                    // Idle pins the speed to zero every frame.
                    MoveSpeed = 0;
                }
                break;
            case ShipState.Accelerate:
                {
                     // From 0 at acceleration 2, speed reaches a maxSpeed of 5 after 2.5 seconds,
                     // then clamps and switches to FullSpeed.
                     MoveSpeed += acceleration * Time.deltaTime;

                     if (MoveSpeed >= maxSpeed)
                     {
                         MoveSpeed = maxSpeed;
                         curShipState = ShipState.FullSpeed;
                     }
                }
                break;
            case ShipState.SlowDown:
                {
                    // Reaching zero ends the trip: speed clamps at 0, the state goes to Idle, and
                    // the target is dropped.
                    MoveSpeed -= acceleration * Time.deltaTime;
                    if (MoveSpeed <= 0)
                    {
                        MoveSpeed = 0;
                        curShipState = ShipState.Idle;
                        targetPos = null;
                    }
                }
                break;
            // FullSpeed leaves MoveSpeed unchanged.
            case ShipState.FullSpeed:
                break;
        }
    }

    public override bool RunTo(Vector3 targetPos, float stopDistance = 0.8F, bool bEndStop = false)
    {
        // Only an end-stop run records targetPos for braking; other runs keep the previous value.
        if (bEndStop)
        {
            this.targetPos = targetPos;            
        }
        return base.RunTo(targetPos, stopDistance, bEndStop);
    }

    public override void SetTransformImmediate(Transform ts)
    {
        // A teleport drops any braking target.
        targetPos = null;
        base.SetTransformImmediate(ts);
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void PlayHurt(int hurtEffectId)
    {
        if (invisible)
            return;

        int index = 0;
        // Without an "Additive Layer" entry, TryGetValue leaves index at 0, so the hurt clip plays
        // on the base layer.
        bool bSucc = this.animatorLayerNames.TryGetValue("Additive Layer", out index);

        PlayAnimation("Hurt", index, 0.0f);
    }

    protected override void OnDead()
    {
        base.OnDead();
        // Sinking starts after the base death handling.
        StartCoroutine(Deadrator());
    }

    protected override void InitSpells()
    {
        // Without a captain or its spellFilter, no spells are set up and onInitSpells is not
        // raised.
        if (captain == null || captain.spellFilter == null)
        {
            return;
        }

		CopySpells.CopyNormalSpells(captain.gameObject, this.gameObject);
		// Collects every SpellBase on the ship, copied or already present, and initialises each
		// one with this ship.
		spells = GetComponents<SpellBase>();
         
        for (int i = 0; i < this.spells.Length; ++i)
        {
            this.spells[i].Init(this);
            if (this.spells[i] is NormalSpellBase)
			{
				this.normalSpells.Add(this.spells[i] as NormalSpellBase);
			}
        }

        if (onInitSpells != null)
        {
            onInitSpells();
        }
    }


    public void OnUseCaptainUltimateSpell()
    {
        if (captainUltimateSpell != null)
        {
            captainUltimateSpell.Cast(null);
        }
    }

    IEnumerator Deadrator()
    {
        // After 1.2 seconds the HUD is hidden and the hull sinks for 6 seconds.
        yield return new WaitForSeconds(1.2f);

        hudTarget.enabled = false;

        float timeDown = 6.0f;
        while (timeDown > 0f)
        {
            timeDown -= Time.deltaTime;
            // Sinking speed grows from 2.5 to 6.5 units per second as (6 − timeDown)/1.5 rises
            // from 0 to 4, so the hull drops about 27 units before the object is deactivated.
            transform.Translate(new Vector3(0, -Time.deltaTime * (2.5F + (6.0F - timeDown)/1.5f), 0));
            yield return null;
        }
        gameObject.SetActive(false);
    }

    protected override void CreateHud()
    {
        // An existing HudTarget is reused and only gets its panel parameter; a newly added one
        // also gets the gameunit_hud panel name.
        this.hudTarget = this.gameObject.GetComponent<HudTarget>();
        if (this.hudTarget == null)
        {
            this.hudTarget = this.gameObject.AddComponent<HudTarget>();
            this.hudTarget.defaultHudPanelName = "gameunit_hud";
            this.hudTarget.hudPanelParam = this;
        }
        else
        {
            this.hudTarget.hudPanelParam = this;
        }
    }

    protected override void Start()
    {
        base.Start();
        // The ship starts at full speed rather than from zero.
        MoveSpeed = maxSpeed;

        SetMovementType(MovementTypes.Hanghai);
    }
}

public class ShipCreature : Ship
{
    public int creatureEntry { get; set; }
    public int combatPropId { get; set; }
    public int battleId { get; set; }

    [System.NonSerialized, HideInInspector]
    public ShipAttTemplate shipAttrTemplate;
    private ShipCreatureTemplate _templateData = null;
    public ShipCreatureTemplate templateData
    {
        get
        {
            // Looked up from creatureEntry on first read and cached. A value set earlier takes
            // precedence, and assigning null makes the next read look it up again.
            return (_templateData ?? (_templateData = TemplateDict<int, ShipCreatureTemplate>.GetTemplate(creatureEntry)));
        }
        set
        {
            _templateData = value;
        }
    }

    protected override void ResetCombatProperties()
    {
        // Fetched only once, and only for a positive CombatPropId. A failed lookup is logged, and
        // the base reset then runs.
        if (shipAttrTemplate == null && templateData.CombatPropId > 0)
        {
            try
            {
                shipAttrTemplate = TemplateDict<int, ShipAttTemplate>.GetTemplate(templateData.CombatPropId);
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(e);
            }
        }
        if (shipAttrTemplate != null)
        {
            GameUnitCombatData gucd = new GameUnitCombatData();
            // Durable becomes both current and maximum HP, so the ship starts at full health.
            gucd.hp = shipAttrTemplate.Durable;
            gucd.maxHp = shipAttrTemplate.Durable;
            gucd.damage = shipAttrTemplate.Atk;
            gucd.crit = shipAttrTemplate.Cri;
            gucd.dodge = shipAttrTemplate.Dod;
            gucd.critDmgRatio = shipAttrTemplate.CriHurd;
            gucd.hit = shipAttrTemplate.Hit;
            BindCombatData(gucd);
        }
        else
        {
            base.ResetCombatProperties();
        }
    }
}

public class ShipWarrior : Ship
{
    public ShipCard shipCard
    {
        get;
        set;
    }

    public override int Level
    {
        get
        {
            // Level stays 0 until a ShipCard is assigned.
            if (shipCard != null)
            {
                return shipCard.level;
            }
            return 0;
        }
    }

    public void ClearNormalSpellCD()
    {
        // Clears the cooldown of every basic spell listed in this object's ShipBasicSpellRule.
        ShipBasicSpellRule rule = GetComponent<ShipBasicSpellRule>();
        for (int i = 0; i < rule.normalSpells.Length; i++)
        {
            rule.normalSpells[i].ClearCooldown();
        }
    }
}
