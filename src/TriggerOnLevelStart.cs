/*
 * Starts its actions once, when OnLevelStart is called, then disables itself.
 */
using UnityEngine;

public class TriggerOnLevelStart : SceneTriggerBase
{
    public override void Start()
    {
        base.Start();
    }

    public void OnLevelStart()
    {
        base.StartTrigger();
        base.enabled = false;
    }
}
