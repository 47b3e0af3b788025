/*
 * A pickup trap that, once armed, grants a timed property buff to the unit that enters, or to
 * every member of the player's team in AllWarrior mode. It then removes its visual effect and
 * destroys itself. Awake prepares the physics and spawns the effect, and the Open coroutine arms
 * the collider after a delay. OnEnter builds GenericNormalBuff instances whose apply and cancel
 * callbacks add and later remove one fixed modifier.
 */
using UnityEngine;
using System.Collections;

public class ModPropBuffTrap : Doodad {

	// 生存时间为0的话永远存在（视为被动范围技能特效进行处理）
	public float lifetime = 5f;

	// 效果id
	public int buffEffectId;
	
	// 治疗效果Interval
	public float healInterval = 0.5f;

	public enum TargetUnitType {
		Creature,
		Warrior,
		BothCreatureAndWarrior,
		AllWarrior,
	}
	
	// 作用对象
	public TargetUnitType targetType = TargetUnitType.BothCreatureAndWarrior;
	
	// 属性
	public PropModField modField;
	
	// 每次治疗数值
	public float baseAmount;
	/// <summary>
	/// Fraction of the receiving unit's current property value that is added to baseAmount.
	/// </summary>
	public float maxPerc;

	public string appearEffectId;

	public string effectId;

	public string effectId2;

	public string disappearEffectId;

	public override void Awake() {
		
		// A kinematic, gravity-free Rigidbody is added when none exists, because Unity reports
		// trigger contacts only when one of the colliders has a Rigidbody.
		if (rigidbody == null) {
			Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
			rigid.isKinematic = true;
			rigid.useGravity = false;
		}
		
		// The collider starts disabled so nothing can pick the trap up before Open arms it.
		collider.enabled = false;

		if (buffEffectId > 0) {
			// The effect arrives through a callback, so objBuffEffect may still be null after
			// Awake returns.
			EffectCreator.CreateEffectAt(buffEffectId, transform.position, Vector3.zero, (GameObject eff)=>{
				this.objBuffEffect = eff;
			});
		}
		
		StartCoroutine(Open());
		
	}
	
	GameObject objBuffEffect;

	IEnumerator Open() {
		yield return new WaitForSeconds(1);
		// If an effect was requested but has not arrived after one second, arming waits one more
		// second; it does not wait longer than two seconds in total.
		if (buffEffectId > 0 && objBuffEffect == null) {
			yield return new WaitForSeconds(1);
		}
		collider.enabled = true;
	
	}
	
	void Close() {
		collider.enabled = false;
	}
	
	public override void Start() {
		
		base.Start();
	}
	
	public override void OnEnter(GameObject other) {
		
		GameUnit unit = other.GetComponent<GameUnit>();
		if (unit == null) {
			return;
		}
		// BothCreatureAndWarrior passes both checks, so any GameUnit is accepted.
		if ((targetType == TargetUnitType.Creature) && !(unit is Creature)) {
			
			return;
		}
		if ((targetType == TargetUnitType.Warrior) && !(unit is Warrior)) {
			
			return;
		}

		if(targetType == TargetUnitType.AllWarrior)
		{
			if((unit is Warrior))
			{
				if (collider)
				{
					// Disabling the collider first stops further entries while the destroy below
					// waits for the end of the frame.
					collider.enabled = false;
				}
				for(int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; i++)
				{
					int j = i;
					// Each team member gets its own buff, with the entering warrior as its source.
					var propBuff = FightMgr.Instance.listSelfWarriorTeam[j].AddBuff<GenericNormalBuff>(unit);
					// The value is fixed now; e.g. baseAmount 10, property 200 and maxPerc 0.1
					// give 30. Cancel subtracts the same 30, so the change is undone exactly.
					float modValue = baseAmount + FightMgr.Instance.listSelfWarriorTeam[j].GetPropModValue(this.modField) * maxPerc;
					var modField = this.modField;
					// Because the locals are declared inside the loop, each pair of callbacks
					// captures its own value.
					System.Action<GameUnit , GameUnit> onApply = (GameUnit effected, GameUnit source) =>
					{
						effected.ChangePropModValue(modField, modValue, true);
					};
					System.Action<GameUnit, GameUnit> onCancel = (GameUnit effected, GameUnit source) =>
					{
						effected.ChangePropModValue(modField, -modValue, false);
					};
					propBuff.appearEffectId = this.appearEffectId;
					propBuff.effectId = this.effectId;
					propBuff.effectId2 = this.effectId2;
					propBuff.disappearEffectId = this.disappearEffectId;
					propBuff.Init(lifetime, onApply, onCancel);
				}

				// BuffLoader is notified only when the effect object exists.
				if(objBuffEffect != null)
				{
					DestroyObject(objBuffEffect);
					if(BuffLoader.Instance != null)
					{
						BuffLoader.Instance.OnEatBuff();
					}
				}
				
				DestroyObject(gameObject);
			
				return;
			}
			// In AllWarrior mode a non-warrior leaves the trap untouched and armed.
			return;
		}

		if (collider)
		{
			collider.enabled = false;
		}
		// In the single-target modes the entering unit is both the buff holder and its source.
		var propBuff2 = unit.AddBuff<GenericNormalBuff>(unit);

		float modValue2 = baseAmount + unit.GetPropModValue(modField) * maxPerc;
		var modField2 = this.modField;
		System.Action<GameUnit , GameUnit> onApply2 = (GameUnit effected, GameUnit source) =>
		{
			effected.ChangePropModValue(modField2, modValue2, true);
		};
		System.Action<GameUnit, GameUnit> onCancel2 = (GameUnit effected, GameUnit source) =>
		{
			effected.ChangePropModValue(modField2, -modValue2, false);
		};

		propBuff2.appearEffectId = this.appearEffectId;
		propBuff2.effectId = this.effectId;
		propBuff2.effectId2 = this.effectId2;
		propBuff2.disappearEffectId = this.disappearEffectId;
		propBuff2.Init(lifetime, onApply2, onCancel2);

		if(objBuffEffect != null)
		{
			DestroyObject(objBuffEffect);
			if(BuffLoader.Instance != null)
			{
				BuffLoader.Instance.OnEatBuff();
			}
		}

		DestroyObject(gameObject);
	}

}
