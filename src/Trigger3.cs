/*
 * Starts its actions when a qualifying unit enters its collider, then turns the collider off so it
 * fires once.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Trigger3 : SceneTriggerBase
{
    public bool isWarriorTrigger = true;

    public override void Start()
    {
        if (this.isPassNoTrigger && base.IsStagePassed())
        {
            return;
        }
        base.Start();
        base.collider.enabled = true;
    }

    public override void OnEnter(GameObject other)
    {
        // In warrior mode only the active warrior qualifies; otherwise any object with a Creature
        // component does.
        if (this.isWarriorTrigger)
        {
            Warrior warrior = other.GetComponent<Warrior>();
            if (warrior == null)
            {
                return;
            }
            if (FightMgr.Instance.activeWarrior != warrior)
            {
                return;
            }
        }
        else
        {
            Creature creature = other.GetComponent<Creature>();
            if (creature == null)
            {
                return;
            }
        }
        // The collider is switched off before the actions start, so later entries cannot start
        // them again.
        if (base.collider)
        {
            base.collider.enabled = false;
        }
        base.StartTrigger();
    }
}
