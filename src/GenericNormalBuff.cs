/*
 * Builds a buff from two delegates instead of a subclass: Init stores them before base.Init, and
 * the apply and unapply overrides pass the affected unit and the source to them, doing nothing
 * when one is null.
 */
using System;

/// <summary>
/// A buff whose apply and cancel are the given actions.
/// </summary>
public class GenericNormalBuff : NormalBuff
{
    private Action<GameUnit, GameUnit> onApply;
    private Action<GameUnit, GameUnit> onCancel;

    public void Init(float lifetime, Action<GameUnit, GameUnit> onApply, Action<GameUnit, GameUnit> onCancel)
    {
        this.onApply = onApply;
        this.onCancel = onCancel;
        base.Init(lifetime);
    }

    protected override void OnApply()
    {
        if (onApply != null)
        {
            onApply(effected, source);
        }
    }

    protected override void OnUnapply()
    {
        if (onCancel != null)
        {
            onCancel(effected, source);
        }
    }
}
