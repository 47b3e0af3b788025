using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A unit in the world: its hit points and state, its HUD, and moving through its NavMeshAgent.
/// Awake finds its parts and creates its HUD target; Start sets up its spells and combat
/// properties, so loaders can fill the unit in between.
/// </summary>
public class GameUnit : MonoBehaviour
{
    public float hp;
    public float maxHp;
    public bool isDead;
    public bool isSpellProcessing;
    public bool invisible;
    public bool invincible;
    /// <summary>
    /// Taunted: the unit keeps attacking the one who taunted it.
    /// </summary>
    public bool taunt;
    public bool friendlyHpBar;
    public bool autoHideHpBar;
    public bool alwaysHideHpBar;
    public bool IsBoss;
    public bool isWeak;
    public int pid;
    public int creatureID;
    public string unitName = string.Empty;

    public NavMeshAgent navAgent;
    public HudTarget hudTarget;
    public Animator animator;
    /// <summary>
    /// The node the model hangs under: the "Avatar" child, else the unit itself.
    /// </summary>
    public Transform avatarNode;
    public SkinnedMeshRenderer SkinnedMeshRender;

    /// <summary>
    /// The animator's layers by name; PlayHurt looks up its additive layer here.
    /// </summary>
    public Dictionary<string, int> animatorLayerNames = new Dictionary<string, int>();
    public SpellBase[] spells = new SpellBase[0];
    public List<NormalSpellBase> normalSpells = new List<NormalSpellBase>();
    /// <summary>
    /// Runs while the unit staggers from a hit.
    /// </summary>
    public CTimer BehitTimer = new CTimer();
    public float behitTime = 0.2f;
    public Action<GetDamageEventParam> onGetDamage;
    /// <summary>
    /// Called with every hit before it is taken; a shield may lower dmgAmount.
    /// </summary>
    public Action<ShieldTriggerEventParam> onShieldTrigger;
    /// <summary>
    /// Raised for every unit that dies (objectives count kills from it).
    /// </summary>
    public static event Action<GameUnit> onAnyUnitDead;

    public GameUnitCombatData combatData { get; private set; }
    public MovementTypes movementType { get; private set; }
    public bool applyRootMotion { get; set; }

    protected int _team = -1;
    /// <summary>
    /// The unit's team; units of different sides (Side) are enemies. -1 until a team is given.
    /// </summary>
    public virtual int team
    {
        get { return _team; }
        set { _team = value; }
    }

    public virtual int Level
    {
        get { return 0; }
    }

    public virtual bool isMirrored
    {
        get { return false; }
    }

    public virtual int job
    {
        get { return 0; }
    }

    public virtual bool IsBuilding
    {
        get { return false; }
    }

    public virtual bool IsInvincibleType
    {
        get { return false; }
    }

    private static int lastPid = 0;

    /// <summary>
    /// A new unit id each call; a warrior takes its card's.
    /// </summary>
    public static int NewPid()
    {
        return ++lastPid;
    }

    private float moveSpeed = 3.5f;
    /// <summary>
    /// The speed the unit runs at; its NavMeshAgent follows it.
    /// </summary>
    public float MoveSpeed
    {
        get { return moveSpeed; }
        set
        {
            moveSpeed = value;
            if (navAgent != null)
            {
                navAgent.speed = value;
            }
        }
    }

    private bool isRunning = false;
    private Vector3 runTarget;
    private float runStopDistance;
    private bool isTurning = false;
    private Quaternion turnTarget;
    public float turnDegreesPerSecond = 360f;

    protected virtual void Awake()
    {
        if (navAgent == null)
        {
            navAgent = GetComponent<NavMeshAgent>();
        }
        if (navAgent != null)
        {
            moveSpeed = navAgent.speed;
        }
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }
        if (avatarNode == null)
        {
            avatarNode = transform.FindRecursively("Avatar") ?? transform;
        }
        if (pid == 0)
        {
            pid = NewPid();
        }
        CreateHud();
        if (hudTarget != null)
        {
            hudTarget.gameunit = this;
        }
    }

    protected virtual void Start()
    {
        InitSpells();
        ResetCombatProperties();
    }

    /// <summary>
    /// A running unit stops once it is within the stop distance of its target; a turning unit
    /// turns on toward its heading.
    /// </summary>
    protected virtual void Update()
    {
        if (isRunning && (transform.position - runTarget).magnitude <= runStopDistance)
        {
            Stop();
        }
        if (isTurning)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, turnTarget, turnDegreesPerSecond * Time.deltaTime);
            if (Quaternion.Angle(transform.rotation, turnTarget) < 0.5f)
            {
                isTurning = false;
            }
        }
    }

    protected virtual void CreateHud()
    {
        if (hudTarget == null)
        {
            hudTarget = GetComponent<HudTarget>();
        }
        // A unit's target that names no panel of its own shows the unit's hp bar, as a ship's does.
        if (hudTarget != null && string.IsNullOrEmpty(hudTarget.defaultHudPanelName))
        {
            hudTarget.defaultHudPanelName = "gameunit_hud";
        }
    }

    /// <summary>
    /// Takes the unit's spell components, in order; normalSpells are the ones Spell(i) and Cast(i)
    /// index.
    /// </summary>
    protected virtual void InitSpells()
    {
        spells = GetComponents<SpellBase>();
        normalSpells.Clear();
        for (int i = 0; i < spells.Length; ++i)
        {
            spells[i].Init(this);
            if (spells[i] is NormalSpellBase)
            {
                normalSpells.Add(spells[i] as NormalSpellBase);
            }
        }
    }

    /// <summary>
    /// Combat data bound before Start (by a controller) is kept; otherwise the unit fights with the
    /// hit points it was given.
    /// </summary>
    protected virtual void ResetCombatProperties()
    {
        if (combatData != null)
        {
            return;
        }
        combatData = GameUnitCombatData.GetDefault();
        if (maxHp > 0f)
        {
            combatData.maxHp = maxHp;
            combatData.hp = hp > 0f ? hp : maxHp;
        }
        hp = combatData.hp;
        maxHp = combatData.maxHp;
    }

    public void BindCombatData(GameUnitCombatData data)
    {
        if (data == null)
        {
            return;
        }
        combatData = data;
        hp = data.hp;
        maxHp = data.maxHp;
    }

    public void SetMovementType(MovementTypes type)
    {
        movementType = type;
    }

    public void PlayAnimation(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
    {
        if (animator != null)
        {
            animator.Play(stateName, layer, normalizedTime);
        }
    }

    public bool IsCurrentAnimationName(string stateName, int layer, bool includeTransition)
    {
        return animator != null && animator.currentState == stateName;
    }

    public virtual void PlayHurt(int hurtEffectId)
    {
        if (invisible)
        {
            return;
        }
        PlayAnimation("Hurt");
    }

    /// <summary>
    /// The unit takes amount of damage from attacker. Listeners of onGetDamage see the hit after
    /// hp has dropped; a hit from another unit is recorded for LuaHelp.GetAllDamage; at 0 hp the unit dies.
    /// </summary>
    public virtual void GetDamageReal(GameUnit attacker, float amount)
    {
        if (isDead || invincible || amount <= 0f)
        {
            return;
        }
        if (onShieldTrigger != null)
        {
            ShieldTriggerEventParam shieldParam = new ShieldTriggerEventParam();
            shieldParam.source = attacker;
            shieldParam.dmgAmount = amount;
            onShieldTrigger(shieldParam);
            amount = shieldParam.dmgAmount;
            if (amount <= 0f)
            {
                return;
            }
        }
        GetDamageEventParam param = new GetDamageEventParam();
        param.attacker = attacker;
        param.dmgAmount = amount;
        hp = Mathf.Max(0f, hp - param.dmgAmount);
        if (combatData != null)
        {
            combatData.hp = hp;
        }
        BehitTimer.StartUp(behitTime);
        PlayHurt(0);
        if (onGetDamage != null)
        {
            onGetDamage(param);
        }
        if (attacker != null && attacker != this)
        {
            LuaHelp.RecordDamage(attacker, param.dmgAmount);
            SendMessage("OnHostileSpell", attacker, SendMessageOptions.DontRequireReceiver);
        }
        if (hp <= 0f)
        {
            Die();
        }
    }

    /// <summary>
    /// The unit dies: it stops, OnDead is sent to its components, and the sea stage hears of it.
    /// </summary>
    public void Die()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        hp = 0f;
        Stop();
        SendMessage("OnDead", SendMessageOptions.DontRequireReceiver);
        // The demo sea stage counts the creatures' deaths to start its next wave.
        if (ControllerDemoBattle.Instance != null)
        {
            ControllerDemoBattle.Instance.OnGameUnitDead(this);
        }
        if (onAnyUnitDead != null)
        {
            onAnyUnitDead(this);
        }
    }

    /// <summary>
    /// This unit hits target for amount, times ratio when useRatio is set.
    /// </summary>
    public void DamageTarget(GameUnit target, float amount, bool useRatio = false, float ratio = 1f)
    {
        if (CanAttack(target))
        {
            target.GetDamageReal(this, useRatio ? amount * ratio : amount);
        }
    }

    public void HealTarget(GameUnit target, float amount)
    {
        if (target != null)
        {
            target.GetHeal(this, amount);
        }
    }

    /// <summary>
    /// Restores hp up to maxHp; the dead are not healed.
    /// </summary>
    public void GetHeal(GameUnit source, float amount)
    {
        if (isDead || amount <= 0f)
        {
            return;
        }
        hp = Mathf.Min(maxHp, hp + amount);
        if (combatData != null)
        {
            combatData.hp = hp;
        }
    }

    /// <summary>
    /// A new buff of type T on this unit, given by source; the caller's Init applies it.
    /// </summary>
    public T AddBuff<T>(GameUnit source) where T : NormalBuff
    {
        T buff = gameObject.AddComponent<T>();
        buff.effected = this;
        buff.source = source;
        return buff;
    }

    /// <summary>
    /// The current value of a combat property; 0 before the unit has its combat data.
    /// </summary>
    public float GetPropModValue(PropModField field)
    {
        if (combatData == null)
        {
            return 0f;
        }
        return PropModRef(field);
    }

    /// <summary>
    /// Adds amount to a combat property. For MaxHp, changeCurrent moves hp by the same amount;
    /// hp never stays above maxHp.
    /// </summary>
    public void ChangePropModValue(PropModField field, float amount, bool changeCurrent)
    {
        if (combatData == null)
        {
            return;
        }
        PropModRef(field) += amount;
        if (field == PropModField.MaxHp)
        {
            maxHp = combatData.maxHp;
            if (changeCurrent && !isDead)
            {
                hp += amount;
            }
            hp = Mathf.Clamp(hp, isDead ? 0f : Mathf.Min(1f, maxHp), maxHp);
            combatData.hp = hp;
        }
    }

    private ref float PropModRef(PropModField field)
    {
        switch (field)
        {
            case PropModField.MaxHp: return ref combatData.maxHp;
            case PropModField.Armor: return ref combatData.armor;
            case PropModField.MagicDef: return ref combatData.magicdef;
            case PropModField.Hit: return ref combatData.hit;
            case PropModField.Dodge: return ref combatData.dodge;
            case PropModField.Crit: return ref combatData.crit;
            case PropModField.Resist: return ref combatData.Resist;
            case PropModField.CritDmgRatio: return ref combatData.critDmgRatio;
            default: return ref combatData.damage;
        }
    }

    /// <summary>
    /// target is a living, damageable enemy.
    /// </summary>
    public bool CanAttack(GameUnit target)
    {
        return !isDead && IsValidEnemy(this, target) && !target.invincible;
    }

    public virtual void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public virtual void HitBack(GameUnit source, float v)
    {
    }

    public SpecialEffectTarget specialEffectTarget
    {
        get { return NGUITools.AddMissingComponent<SpecialEffectTarget>(gameObject); }
    }

    /// <summary>
    /// The unit can be knocked back or into the air: alive, no boss and not already flying.
    /// </summary>
    public virtual bool CanHitBackOrFly()
    {
        return !isDead && !IsBoss && !IsBuilding && !flying && !floating;
    }

    /// <summary>
    /// Pushes the unit on the ground straight to pos at speed (a trap pulling its enemies in).
    /// </summary>
    public void PlayForwardToPos(Vector3 pos, float speed)
    {
        pos.y = transform.position.y;
        Stop();
        StartCoroutine(ForwardToPos(pos, speed));
    }

    private IEnumerator ForwardToPos(Vector3 pos, float speed)
    {
        while (!isDead && speed > 0f && transform.position != pos)
        {
            transform.position = Vector3.MoveTowards(transform.position, pos, speed * Time.deltaTime);
            yield return null;
        }
    }

    protected virtual void OnDestroy()
    {
    }

    public void SetAnimatorSpeed(float speed)
    {
        if (animator != null)
        {
            animator.speed = speed;
        }
    }

    public void InterruptCurrentSpell()
    {
        isSpellProcessing = false;
    }

    protected virtual void OnDead()
    {
        PlayAnimation("Dead");
    }

    public NormalSpellBase Spell(int index)
    {
        if (index < 0 || index >= normalSpells.Count)
        {
            return null;
        }
        return normalSpells[index];
    }

    /// <summary>
    /// Casts normal spell index at target; false when the unit is dead or the spell can't be cast.
    /// </summary>
    public virtual bool Cast(int index, GameUnit target)
    {
        NormalSpellBase spell = Spell(index);
        if (isDead || spell == null)
        {
            return false;
        }
        if (target != null)
        {
            FaceTo(target.transform.position);
        }
        return spell.Cast(target);
    }

    /// <summary>
    /// The target of spell index: the given one while it is a living enemy, else the nearest
    /// enemy within the spell's range.
    /// </summary>
    public GameUnit SelectTarget(int index, GameUnit target)
    {
        if (IsEnemy(target, this) && !target.isDead)
        {
            return target;
        }
        NormalSpellBase spell = Spell(index);
        return FindNearestEnemy(spell != null ? spell.spellRantrge : 0f);
    }

    public bool IsTargetInSpellRange(int index, GameUnit target)
    {
        NormalSpellBase spell = Spell(index);
        if (spell == null || target == null)
        {
            return false;
        }
        return (target.transform.position - transform.position).magnitude <= spell.spellRantrge;
    }

    public static bool IsEnemy(GameUnit a, GameUnit b)
    {
        return a != null && b != null && a != b && Side(a.team) != Side(b.team);
    }

    /// <summary>
    /// The side a team number fights on: the teams below 10 (CombatUnitTeams, 2 for traps and
    /// machines) are sides of their own; the arena numbers each slot (ControllerPvP4: 11+n self,
    /// 21+n enemy), one side to each ten.
    /// </summary>
    public static int Side(int team)
    {
        return team < 10 ? team : team / 10 * 10;
    }

    /// <summary>
    /// target is a living enemy of unit.
    /// </summary>
    public static bool IsValidEnemy(GameUnit unit, GameUnit target)
    {
        return IsEnemy(unit, target) && !target.isDead;
    }

    /// <summary>
    /// The unit is the one the player steers.
    /// </summary>
    public bool IsSelf()
    {
        return FightMgr.Instance != null && FightMgr.Instance.activeWarrior == this;
    }

    public GameUnit[] FindEnemiesInRadius(Vector3 center, float radius)
    {
        return FindInRadius(center, radius, true);
    }

    public GameUnit[] FindFriendsInRadius(Vector3 center, float radius)
    {
        return FindInRadius(center, radius, false);
    }

    /// <summary>
    /// The living enemies (or friends: same team) within radius of center.
    /// </summary>
    private GameUnit[] FindInRadius(Vector3 center, float radius, bool enemies)
    {
        List<GameUnit> found = new List<GameUnit>();
        foreach (GameUnit unit in FindObjectsOfType<GameUnit>())
        {
            if (unit.isDead || (enemies ? !IsEnemy(this, unit) : Side(unit.team) != Side(team)))
            {
                continue;
            }
            if ((unit.transform.position - center).magnitude <= radius)
            {
                found.Add(unit);
            }
        }
        return found.ToArray();
    }

    public bool TryGetSpellRange(int index, out float spellRange, out float minRange)
    {
        NormalSpellBase spell = Spell(index);
        spellRange = spell == null ? 0f : spell.spellRantrge;
        minRange = spell == null ? 0f : spell.minRange;
        return spell != null;
    }

    public GameUnit FindNearestEnemy(float range)
    {
        return FindNearestEnemyWithFilter(range, null);
    }

    /// <summary>
    /// The nearest living enemy within range that passes filter; null when none.
    /// </summary>
    public GameUnit FindNearestEnemyWithFilter(float range, Func<GameUnit, bool> filter)
    {
        GameUnit nearest = null;
        float nearestDistance = range;
        foreach (GameUnit unit in FindObjectsOfType<GameUnit>())
        {
            if (!IsEnemy(this, unit) || unit.isDead || (filter != null && !filter(unit)))
            {
                continue;
            }
            float distance = (unit.transform.position - transform.position).magnitude;
            if (distance <= nearestDistance)
            {
                nearest = unit;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    public void SetRotationImmediate(Quaternion rotation)
    {
        isTurning = false;
        transform.rotation = rotation;
    }

    /// <summary>
    /// Turns the unit on the ground plane toward pos, at turnDegreesPerSecond.
    /// </summary>
    public virtual void FaceToImmediate(Vector3 pos)
    {
        Vector3 direction = pos - transform.position;
        direction.y = 0f;
        if (direction.sqrMagnitude >= 1E-06f)
        {
            SetRotationImmediate(Quaternion.LookRotation(direction));
        }
    }

    public virtual void FaceTo(Vector3 pos)
    {
        Vector3 direction = pos - transform.position;
        direction.y = 0f;
        if (direction.sqrMagnitude < 1E-06f)
        {
            return;
        }
        turnTarget = Quaternion.LookRotation(direction);
        isTurning = true;
    }

    public void StopRotate()
    {
        isTurning = false;
    }

    public virtual void SetTransformImmediate(Transform ts)
    {
        Stop();
        isTurning = false;
        transform.position = ts.position;
        transform.rotation = ts.rotation;
    }

    /// <summary>
    /// True when the unit stands at pos (within its stop distance, at least 0.1).
    /// </summary>
    public bool CheckPosition(Vector3 pos)
    {
        return (transform.position - pos).magnitude <= Mathf.Max(runStopDistance, 0.1f);
    }

    /// <summary>
    /// Knocked into the air, or floating in it; such a unit can't act.
    /// </summary>
    public bool IsFlying()
    {
        return flying;
    }

    public bool IsFloating()
    {
        return floating;
    }

    protected bool flying;
    protected bool floating;

    /// <summary>
    /// Runs action on the next frame.
    /// </summary>
    public void YieldExecute(Action action)
    {
        StartCoroutine(YieldExecuteRoutine(action));
    }

    private IEnumerator YieldExecuteRoutine(Action action)
    {
        yield return null;
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Runs to targetPos and stops within stopDistance of it. False when the unit is dead or cannot
    /// move.
    /// </summary>
    public virtual bool RunTo(Vector3 targetPos, float stopDistance = 0.8f, bool bEndStop = false)
    {
        if (isDead || navAgent == null || !navAgent.enabled)
        {
            return false;
        }
        runTarget = targetPos;
        runStopDistance = stopDistance;
        isRunning = navAgent.SetDestination(targetPos);
        return isRunning;
    }

    public void Stop()
    {
        isRunning = false;
        if (navAgent != null)
        {
            navAgent.Stop();
        }
    }

    /// <summary>
    /// True when the unit is not running: stopped or arrived.
    /// </summary>
    public bool IsStop()
    {
        return !isRunning;
    }
}
