/*
 * Defines the shared contract for ship AI states: enter, per-frame update and exit hooks.
 */
using UnityEngine;

public abstract class BaseState
{
    public Ship ship;

    public StateMachineShipAI ai;

    public abstract void EnterState();

    public abstract void UpdateState();

    public abstract void ExitState();
}
