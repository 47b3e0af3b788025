/*
 * Starts its actions once every listed kill objective is complete. It builds one objective per
 * monster id and per referenced unit. Each completion event rechecks the whole list.
 */
using UnityEngine;

public class Trigger2 : SceneTriggerBase
{
    public ObjectiveKillMonsterByIdParam[] KillTargetList;

    public GameUnit[] KillTargetListByRef;

    public override void Awake()
    {
        base.Awake();
        if (this.KillTargetList != null)
        {
            foreach (ObjectiveKillMonsterByIdParam param in this.KillTargetList)
            {
                // Each objective is compared with GreatEqual, and its completion event is wired to
                // the recheck before it is added.
                Objective objective = new Objective(ObjectiveTypes.KillMonsterById, ObjectiveCmpTypes.GreatEqual, param);
                objective.OnCompletedEvent += this.OnObjectiveCompleted;
                this.objectives.Add(objective);
            }
        }
        if (this.KillTargetListByRef != null)
        {
            foreach (object target in this.KillTargetListByRef)
            {
                Objective objective = new Objective(ObjectiveTypes.KillMonsterByRef, ObjectiveCmpTypes.GreatEqual, target);
                objective.OnCompletedEvent += this.OnObjectiveCompleted;
                this.objectives.Add(objective);
            }
        }
    }

    public override void Start()
    {
        base.Start();
    }

    private void OnObjectiveCompleted(Objective objective)
    {
        this.CheckConditionAndOpen();
    }

    private void CheckConditionAndOpen()
    {
        // One incomplete objective is enough to wait; only when all report Complete does the
        // trigger start.
        foreach (Objective objective in this.objectives)
        {
            if (objective.Status != ObjectiveStatus.Complete)
            {
                return;
            }
        }
        base.StartTrigger();
    }
}
