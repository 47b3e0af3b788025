/*
 * While applied, this buff zeroes positive damage reported through the affected unit's
 * onShieldTrigger event. OnApply subscribes the handler and OnUnapply removes it, each also
 * running its optional callback. Each absorbed hit shows floating text and can spawn an effect;
 * count limits how many hits are absorbed, with -1 meaning unlimited.
 */
using System;
using UnityEngine;

public class ImmuneToDamageShieldBuff : NormalBuff
{
	public int triggerEffectId;

	private bool shieldActive;

	private Action<GameUnit, GameUnit> onApply;

	private Action<GameUnit, GameUnit> onUnapply;

	public int count = 1;

	/// <summary>
	/// Unlike the field's initial value of 1, omitting count here gives -1, an unlimited shield.
	/// </summary>
	public void Init(float lifetime, int count = -1, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
	{
		this.count = count;
		this.onApply = onApply;
		this.onUnapply = onUnapply;
		base.Init(lifetime);
	}

	protected override void OnApply()
	{
		shieldActive = true;
		if (onApply != null)
		{
			onApply(effected, base.source);
		}
		if (effected != null)
		{
			GameUnit gameUnit = effected;
			gameUnit.onShieldTrigger = (Action<ShieldTriggerEventParam>)Delegate.Combine(gameUnit.onShieldTrigger, new Action<ShieldTriggerEventParam>(OnShieldTrigger));
		}
	}

	protected override void OnUnapply()
	{
		shieldActive = false;
		if (onUnapply != null)
		{
			onUnapply(effected, base.source);
		}
		if (effected != null)
		{
			GameUnit gameUnit = effected;
			// Delegate.Remove finds the earlier subscription because delegates for the same
			// instance and method compare equal.
			gameUnit.onShieldTrigger = (Action<ShieldTriggerEventParam>)Delegate.Remove(gameUnit.onShieldTrigger, new Action<ShieldTriggerEventParam>(OnShieldTrigger));
		}
	}

	public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
	{
		// Hits of zero or less pass through untouched and use up no charge.
		if (shieldActive && !expired && !(eventParam.dmgAmount <= 0f))
		{
			if (triggerEffectId != 0)
			{
				GetComponent<SpecialEffectTarget>().CreateEffect(triggerEffectId, string.Empty, (Action<GameObject>)null);
			}
			eventParam.dmgAmount = 0f;
			HudTarget hudTarget = effected.hudTarget;
			if (hudTarget != null)
			{
				hudTarget.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Immune"), 37);
			}
			// With count 2, the first hit leaves 1 and the second reaches 0 and marks the buff
			// expired.
			if (count != -1)
			{
				count--;
				if (count == 0)
				{
					markAsExpired = true;
				}
			}
		}
	}
}
