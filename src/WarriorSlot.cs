using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place in a team's line: when its warrior is gone or dead it takes the next card of the queue.
/// </summary>
public class WarriorSlot
{
    public Vector3 defaultPos;
    public Quaternion defaultRotation;
    public Action<Warrior> onSpawned;
    public Warrior curWarrior;
    private bool loading;

    /// <summary>
    /// Loads the queue's first card here when the slot is free; the card leaves the queue.
    /// </summary>
    public void TrySpawnNext(List<WarriorCard> queue)
    {
        if (loading || (curWarrior != null && !curWarrior.isDead) || queue.Count == 0)
        {
            return;
        }
        WarriorCard card = queue[0];
        queue.RemoveAt(0);
        loading = true;
        WarriorLoader.LoadWarriorAsync(card, defaultPos, defaultRotation, delegate(Warrior warrior)
        {
            loading = false;
            if (warrior == null)
            {
                return;
            }
            if (LevelLoader.Instance.CurLevel != null)
            {
                warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f));
            }
            curWarrior = warrior;
            if (onSpawned != null)
            {
                onSpawned(warrior);
            }
        });
    }

    /// <summary>
    /// The slot is spent: its warrior is dead or gone and the queue is empty.
    /// </summary>
    public bool IsDeadSlot(List<WarriorCard> queue)
    {
        return !loading && (curWarrior == null || curWarrior.isDead) && queue.Count == 0;
    }
}
