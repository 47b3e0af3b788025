using System;

/// <summary>
/// A buff that calls its action every interval while it lasts, with the tick's index from 0.
/// </summary>
public class GenericPeriodicBuff : NormalBuff
{
    private CTimer tickTimer = new CTimer();
    private Action<GameUnit, GameUnit, int> onTick;
    private int tickIndex;

    public void Init(float lifetime, float interval, Action<GameUnit, GameUnit, int> onTick)
    {
        this.onTick = onTick;
        tickIndex = 0;
        tickTimer.StartUp(interval);
        base.Init(lifetime);
    }

    /// <summary>
    /// A tick due in the same frame as the end still happens.
    /// </summary>
    protected override void Update()
    {
        if (!expired && tickTimer.IsActive() && effected != null && !effected.isDead)
        {
            while (tickTimer.ToNextTime())
            {
                if (onTick != null)
                {
                    onTick(effected, source, tickIndex);
                }
                tickIndex++;
            }
        }
        base.Update();
    }
}
