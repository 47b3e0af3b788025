/*
 * Counts unit deaths toward a goal and reports completion once. The constructor subscribes
 * OnUnitDead to the static GameUnit.onAnyUnitDead event. Counts decides whether each death matches
 * the goal, by creature entry or by one given unit. When the count reaches targetCount, the
 * objective is marked Complete, unsubscribes and raises OnCompletedEvent.
 */
using System;

public enum ObjectiveTypes
{
    KillMonsterById,
    KillMonsterByRef,
}

public enum ObjectiveCmpTypes
{
    GreatEqual,
}

public enum ObjectiveStatus
{
    Incomplete,
    Complete,
}

/// <summary>
/// A goal of a level or trigger, counted from the kills: creatures of an entry
/// (ObjectiveKillMonsterByIdParam) or one given unit. It completes once, when the count reaches
/// the target, and then raises OnCompletedEvent.
/// </summary>
public class Objective
{
    public event Action<Objective> OnCompletedEvent;

    public ObjectiveTypes type { get; private set; }
    public ObjectiveCmpTypes cmpType { get; private set; }
    public object param { get; private set; }
    public ObjectiveStatus Status { get; private set; }
    public int count { get; private set; }

    public Objective(ObjectiveTypes type, ObjectiveCmpTypes cmpType, object param)
    {
        this.type = type;
        this.cmpType = cmpType;
        this.param = param;
        Status = ObjectiveStatus.Incomplete;
        // The subscription is removed only in OnUnitDead on completion, so until then every unit
        // death in the game reaches this instance.
        GameUnit.onAnyUnitDead += OnUnitDead;
    }

    private int targetCount
    {
        get
        {
            ObjectiveKillMonsterByIdParam byId = param as ObjectiveKillMonsterByIdParam;
            // A KillMonsterById objective with a valid param needs byId.count kills, so a count of
            // 5 needs five deaths. Every other case needs 1, including a by-id objective whose
            // param is of the wrong type.
            return type == ObjectiveTypes.KillMonsterById && byId != null ? byId.count : 1;
        }
    }

    private void OnUnitDead(GameUnit unit)
    {
        // The Complete check guards against a death that arrives while the handler is still
        // subscribed; after completion, count is never incremented.
        if (Status == ObjectiveStatus.Complete || !Counts(unit))
        {
            return;
        }
        count++;
        if (cmpType == ObjectiveCmpTypes.GreatEqual && count >= targetCount)
        {
            Status = ObjectiveStatus.Complete;
            // Unsubscribing before raising the event means a handler that kills more units cannot
            // re-enter and complete twice.
            GameUnit.onAnyUnitDead -= OnUnitDead;
            if (OnCompletedEvent != null)
            {
                OnCompletedEvent(this);
            }
        }
    }

    private bool Counts(GameUnit unit)
    {
        if (type == ObjectiveTypes.KillMonsterByRef)
        {
            // By-ref goals compare references, so only that exact GameUnit instance counts, and a
            // non-GameUnit param never matches.
            return param is GameUnit && (GameUnit)param == unit;
        }
        ObjectiveKillMonsterByIdParam byId = param as ObjectiveKillMonsterByIdParam;
        Creature creature = unit as Creature;
        // Non-creature units never count for by-id goals, and neither does any unit when the param
        // is missing or of the wrong type.
        return byId != null && creature != null && creature.creatureEntry == byId.monsterId;
    }
}
