/*
 * Starts its action sequence as soon as it starts, unless skipped because the stage has been
 * passed.
 */
using UnityEngine;

public class Trigger1 : SceneTriggerBase
{
    public override void Start()
    {
        if (this.isPassNoTrigger && base.IsStagePassed())
        {
            return;
        }
        base.Start();
        base.StartTrigger();
    }
}
