/*
 * Bridges a GameUnit on the same object to outside listeners: Start subscribes to the unit's
 * onGetDamage and each hit is raised again through onGetDamageEvent. OnDead raises onDeadEvent
 * when it is called.
 */
using System;
using UnityEngine;

/// <summary>
/// Raises its unit's hits and death as events.
/// </summary>
public class GameUnitMessageProxy : MonoBehaviour
{
    public event Action<GetDamageEventParam> onGetDamageEvent;
    public event Action onDeadEvent;

    void Start()
    {
        GameUnit unit = GetComponent<GameUnit>();
        if (unit != null)
        {
            unit.onGetDamage += OnGetDamage;
        }
    }

    void OnGetDamage(GetDamageEventParam param)
    {
        if (onGetDamageEvent != null)
        {
            onGetDamageEvent(param);
        }
    }

    void OnDead()
    {
        if (onDeadEvent != null)
        {
            onDeadEvent();
        }
    }
}
