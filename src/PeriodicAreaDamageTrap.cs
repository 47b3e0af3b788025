/*
 * An area trap tied to a caster and its spell. On start it can knock back nearby enemies once.
 * Then, at each enemychecktime tick during its lifetime, it damages every attackable enemy within
 * range, either locally or through one skill-hit message after SetServerType. A warrior entering
 * the trigger also takes one direct hit. Every path returns early unless caster is set.
 */
using UnityEngine;
using msg;

public class PeriodicAreaDamageTrap : Doodad {

	[HideInInspector]
	public NormalSpellBase casterSpell;
	
	[HideInInspector]
	public GameUnit caster;

	public int hurtEffectId;//受击特效id

	public int soundId;//受击声音

	/// <summary>
	/// Set only by SetServerType; while false, damage is applied on this client.
	/// </summary>
	private bool isServerType;//是否服务器类型

	private short serverHitMode;

	private int serverParam1;

	private int serverParam2;

	private int serverParam3;

	private int serverParam4;

	public float StompSpeed;//击退，击飞速度
	public float StompRadius;//击飞，击退半径
	public float StompBeHitTime;//可受攻击时间。
	// 生存时间为0的话永远存在（视为被动范围技能特效进行处理）
	public float beginCheckTime;
	public float lifetime = 5f;

	// 伤害间隔
	public float enemychecktime = 0.8f;

	// 伤害范围
	public float range = 3f;

	private CTimer tCheckEnemy=new CTimer();
	
	private CTimer tCheckLast=new CTimer();

	private CTimer tBeginEffect = new CTimer();

	public string vibrationName = string.Empty;//震动类型
	
	public override void Start() {
		base.Start();
		
		this.tCheckEnemy.StartUp(this.enemychecktime);
		this.tCheckLast.StartUp(this.lifetime);
		// With a positive beginCheckTime, Update does nothing until that timer has run out.
		if(this.beginCheckTime > 0)
		{
			tBeginEffect.StartUp(this.beginCheckTime);
		}

		// Knockback happens only here, once, and only when both StompSpeed and StompRadius are
		// nonzero.
		if (StompSpeed == 0 || StompRadius == 0)
		{
			return;
		}
		OnStompRadius();
	}

	//击退，击飞
	public void OnStompRadius()
	{
		if(caster == null)
		{
			return;
		}
		if(caster.animator == null)
		{
			return;
		}
		
		GameUnit[] enemies = caster.FindEnemiesInRadius(transform.position, StompRadius);
		foreach(GameUnit enemy in enemies)
		{
			if(enemy == null)
			{
				continue;
			}
			// Enemies without an enabled navAgent, or that refuse hit-back, are skipped; the rest
			// are pushed relative to the trap's position at StompSpeed.
			if(enemy.navAgent == null)
			{
				continue;
			}
			if(enemy.navAgent.enabled == false)
			{
				continue;
			}
			if(!enemy.CanHitBackOrFly())
			{
				continue;
			}
			enemy.PlayForwardToPos(transform.position, StompSpeed);
			if(enemy.specialEffectTarget != null)
			{
				enemy.specialEffectTarget.CreateEffect(10000012, "eff_hurt");
			}
			// A positive StompBeHitTime starts the BehitTimer of each pushed enemy.
			if( StompBeHitTime > 0)
			{
				enemy.BehitTimer.StartUp(StompBeHitTime);
			}
		}

	}
	
	/// <summary>
	/// Switches the trap to server mode and stores the hit mode and four parameters sent with each
	/// skill-hit message; any value not given defaults to 0.
	/// </summary>
	public void SetServerType(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0,int param4 = 0)
	{
		isServerType = true;

		serverHitMode = hitMode;
		
		serverParam1 = param1;

		serverParam2 = param2;

		serverParam3 = param3;

		serverParam4 = param4;
	}
	private void Update() {
		if(this.caster == null)
		{
			return;
		}
		if(this.tBeginEffect.IsActive() && !tBeginEffect.IsTimeOut())
		{
			return;
		}
		// Ticks only while the lifetime timer runs; once it times out, the timer is cleared.
		if(this.tCheckLast.IsActive() && !this.tCheckLast.IsTimeOut() ) {
			if(this.tCheckEnemy.IsActive() && this.tCheckEnemy.ToNextTime()) {
				if (!string.IsNullOrEmpty(vibrationName))
				{
					if (caster.specialEffectTarget != null)
					{
						caster.specialEffectTarget.VibrateCamera (vibrationName);
					}
				}
				GameUnit[] arrEnemies = caster.FindEnemiesInRadius(transform.position, this.range);	
				if(!isServerType)
				{
					// The hit sound plays once per tick, on the first enemy actually damaged.
					bool isFirstHit = false;
					for(int i=0;i<arrEnemies.Length;++i) {
						if(caster.CanAttack(arrEnemies[i])) {
							// Periodic hits pass true and the spell's finalDmgRatio, while the
							// entry hit below passes false and 0.
							caster.DamageTarget(arrEnemies[i], this.casterSpell.GetStandardDmgAmount(), true, this.casterSpell.finalDmgRatio);
							arrEnemies[i].PlayHurt(this.hurtEffectId);
							if(!isFirstHit)
							{
								SoundManager.Play2DSound(soundId);
								isFirstHit = true;
							}
						}
					}
				}
				else
				{
					if(arrEnemies.Length > 0)
					{
						int validCount = 0;
					
						// Attackable pids are packed at the front of an array sized for all found
						// enemies, and validCount says how many are used; e.g. 3 found with 2
						// attackable sends 2. The message is still sent when none is attackable.
						int[] targetPids = new int[arrEnemies.Length];
						for(int i=0;i<arrEnemies.Length;++i)
						{
							if(caster.CanAttack(arrEnemies[i]))
							{
								targetPids[validCount] = arrEnemies[i].pid;
								validCount++;
							}
						}
						MsgSkill msgskill = new MsgSkill ();
						msgskill.CreateSKillHit (caster.pid, caster.transform.position, this.casterSpell.skillentry, 
						                         targetPids, validCount, serverHitMode, serverParam1, serverParam2, serverParam3, serverParam4);
						msgskill.SendMsg ();
					}
				}
			}
		} else if(this.tCheckLast.IsActive() && this.tCheckLast.IsTimeOut() ) {
			this.tCheckLast.Clear();
		}
	}
	
	public override void OnEnter(GameObject other) {
		if(this.caster == null) {
			return;
		}
		if(other == null) {
			return;
		}
			Warrior warrior = other.GetComponent<Warrior>();
			if(warrior == null) {
				
				return;
			}
			if(this.caster.CanAttack(warrior)) {
				this.caster.DamageTarget(warrior, this.casterSpell.GetStandardDmgAmount(),false,0);
				warrior.PlayHurt(this.hurtEffectId);
			}
	}
}
