using System;
using UnityEngine;

/// <summary>
/// A gate to the next level: the steered hero coming within radius goes through.
/// </summary>
public class Teleporter : MonoBehaviour
{
    public float radius = 1.5f;
    public Action onEnter2OtherLevel;
    private bool entered;

    void Update()
    {
        if (entered || FightMgr.Instance == null || FightMgr.Instance.activeWarrior == null)
        {
            return;
        }
        if (Vector3.Distance(FightMgr.Instance.activeWarrior.transform.position, transform.position) <= radius)
        {
            entered = true;
            if (onEnter2OtherLevel != null)
            {
                onEnter2OtherLevel();
            }
        }
    }
}
