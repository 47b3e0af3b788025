/*
 * A healing trap stays inert for one to two seconds after it spawns. When a qualifying unit then
 * touches it, it gives a periodic heal buff to that unit, or to every warrior in the own team, and
 * destroys itself. Awake creates the optional glow effect and starts Open, which turns the
 * collider on. OnEnter filters units by targetType, attaches GenericPeriodicBuff instances
 * carrying the trap's effect ids, and removes the glow.
 */
using System.Collections;
using UnityEngine;

// 恢复buff陷阱

public class HpBuffTrap : Doodad
{
	public int buffEffectId;
	public float baseAmount;
	public float maxHpPerc;
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;

	public float lifetime = 5.0f;
	public float healInterval = 0.5f;

	public ModPropBuffTrap.TargetUnitType targetType = ModPropBuffTrap.TargetUnitType.BothCreatureAndWarrior;

	private GameObject objBuffEffect;
	
	public override void Awake() 
	{
		// A kinematic Rigidbody without gravity lets physics report contacts with the trap while
		// keeping it from moving.
		if (base.rigidbody == null)
		{
			Rigidbody rb = base.gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}
		
		// The collider stays off until Open enables it, so nothing can trigger the trap during its
		// spawn delay.
		base.collider.enabled = false;

		// 生成周围光柱
		if (buffEffectId > 0)
		{
			EffectCreator.CreateEffectAt(buffEffectId, base.transform.position, Vector3.zero, delegate(GameObject eff) 
			{
				if (eff == null) return;

				// The effect arrives through a callback, so objBuffEffect may still be null when
				// Open or OnEnter runs.
				objBuffEffect = eff;
			});
		}
		
		StartCoroutine(Open());
	}

	IEnumerator Open()
	{
		// 延迟一点
		yield return new WaitForSeconds(1.0f);

		if (buffEffectId > 0)
		{
			// If the glow has not arrived after the first second, one more second is waited; the
			// collider is enabled afterwards whether or not it arrived.
			if (objBuffEffect == null)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}

		base.collider.enabled = true;
	}

	void Close()
	{
		base.collider.enabled = false;
	}

	public override void Start()
	{
		base.Start();
	}

	public override void OnEnter(GameObject other) 
	{
		GameUnit target = other.GetComponent<GameUnit>();
		if (target == null) 
		{
			return;
		}
		
		if (targetType == ModPropBuffTrap.TargetUnitType.Creature && !(target is Creature)) 
		{
			return;
		}
		
		if (targetType == ModPropBuffTrap.TargetUnitType.Warrior && !(target is Warrior)) 
		{
			return;
		}

		if (targetType == ModPropBuffTrap.TargetUnitType.AllWarrior)
		{
			if (!(target is Warrior))
			{
				return;
			}
			
			// Turning the collider off first keeps further contacts from triggering the trap again
			// before the destroy takes effect.
			if (collider)
			{
				collider.enabled = false;
			}
			
			for(int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; ++i)
			{
				// Each heal delegate captures its own copy of the index, so it refers to its own
				// teammate.
				int warriorIndex = i;
				var buff = FightMgr.Instance.listSelfWarriorTeam[warriorIndex].AddBuff<GenericPeriodicBuff>(FightMgr.Instance.listSelfWarriorTeam[warriorIndex]);
				System.Action<GameUnit, GameUnit, int> action = delegate(GameUnit effected, GameUnit source, int index) 
				{
					// Every teammate's heal uses the triggering unit's maxHp: baseAmount 50,
					// maxHpPerc 0.1 and a trigger with maxHp 1000 give 50 + 1000 × 0.1 = 150 per
					// call.
					effected.HealTarget(FightMgr.Instance.listSelfWarriorTeam[warriorIndex], baseAmount + target.maxHp * maxHpPerc);	
				};
				
				buff.appearEffectId = appearEffectId;
				buff.effectId = effectId;
				buff.effectId2 = effectId2;
				buff.disappearEffectId = disappearEffectId;
				
				buff.Init(lifetime, healInterval, action);
			}
			
			if (objBuffEffect != null)
			{
				Object.DestroyObject(objBuffEffect);
				// OnEatBuff is reported only when a glow effect existed and was destroyed here.
				if (BuffLoader.Instance != null)
				{
					BuffLoader.Instance.OnEatBuff();
				}
			}
			
			Object.DestroyObject(this.gameObject);

			return;
		}
		
		
		if (collider)
		{
			collider.enabled = false;
		}

		var targetBuff = target.AddBuff<GenericPeriodicBuff>(target);
		System.Action<GameUnit, GameUnit, int> targetHeal = delegate(GameUnit effected, GameUnit source, int index) 
		{
			target.HealTarget(target, baseAmount + target.maxHp * maxHpPerc);	
		};
		
		targetBuff.appearEffectId = appearEffectId;
		targetBuff.effectId = effectId;
		targetBuff.effectId2 = effectId2;
		targetBuff.disappearEffectId = disappearEffectId;
		
		targetBuff.Init(lifetime, healInterval, targetHeal);

		if (objBuffEffect != null)
		{
			Object.DestroyObject(objBuffEffect);
			if (BuffLoader.Instance != null)
			{
				BuffLoader.Instance.OnEatBuff();
			}
		}
		
		Object.DestroyObject(this.gameObject);
	}
}
