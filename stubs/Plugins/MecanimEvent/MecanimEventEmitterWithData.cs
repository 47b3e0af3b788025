// Stand-in for the Mecanim Event System plug-in's emitter, as the game extended it: on the animator's
// object, it sends the events set on animator states when a state is entered.
using System;
using UnityEngine;

public class MecanimEventEmitterWithData : MonoBehaviour
{
    /// <summary>The events as "State:Function" or "State:Function:Param".</summary>
    public string[] stateEvents = new string[0];
    /// <summary>When false, events go to callForUnit; otherwise up the hierarchy as messages.</summary>
    public bool bNotForUnitTarget = true;
    public Func<string, object, bool> callForUnit;

    Animator animator;
    string lastState;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        if (animator == null || animator.currentState == lastState)
        {
            return;
        }
        lastState = animator.currentState;
        foreach (string entry in stateEvents)
        {
            string[] parts = entry.Split(':');
            if (parts.Length < 2 || parts[0] != lastState)
            {
                continue;
            }
            object param = parts.Length > 2 ? parts[2] : null;
            if (!bNotForUnitTarget && callForUnit != null)
            {
                callForUnit(parts[1], param);
            }
            else
            {
                SendMessageUpwards(parts[1], param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
