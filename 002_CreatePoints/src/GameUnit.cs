using UnityEngine;

/// <summary>
/// A unit in the world: its hit points and state, its HUD, and moving through its NavMeshAgent.
/// </summary>
public class GameUnit : MonoBehaviour
{
    public float hp;
    public float maxHp;
    public bool isDead;
    public bool isSpellProcessing;

    public NavMeshAgent navAgent;
    public HudTarget hudTarget;

    private bool isRunning = false;
    private Vector3 runTarget;
    private float runStopDistance;

    protected virtual void Awake()
    {
        if (navAgent == null)
        {
            navAgent = GetComponent<NavMeshAgent>();
        }
        if (hudTarget == null)
        {
            hudTarget = GetComponent<HudTarget>();
        }
    }

    /// <summary>
    /// A running unit stops once it is within the stop distance of its target.
    /// </summary>
    protected virtual void Update()
    {
        if (isRunning && (transform.position - runTarget).magnitude <= runStopDistance)
        {
            Stop();
        }
    }

    /// <summary>
    /// Runs to targetPos and stops within stopDistance of it. False when the unit is dead or cannot
    /// move.
    /// </summary>
    public virtual bool RunTo(Vector3 targetPos, float stopDistance = 0.8f, bool bEndStop = false)
    {
        if (isDead || navAgent == null || !navAgent.enabled)
        {
            return false;
        }
        runTarget = targetPos;
        runStopDistance = stopDistance;
        isRunning = navAgent.SetDestination(targetPos);
        return isRunning;
    }

    public void Stop()
    {
        isRunning = false;
        if (navAgent != null)
        {
            navAgent.Stop();
        }
    }

    /// <summary>
    /// True when the unit is not running: stopped or arrived.
    /// </summary>
    public bool IsStop()
    {
        return !isRunning;
    }
}
