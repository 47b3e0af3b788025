/*
 * Groups objectives by priority and hands the active warrior the nearest unfinished one. Add files
 * each objective under its priority key and raises dirtyForGetNext. GetNext clears that flag and
 * walks priorities in ascending key order. As it goes, it prunes completed entries and drops
 * groups left empty. GetNext needs FightMgr.Instance to exist, and it returns null when no warrior
 * is active or nothing is left.
 */
using UnityEngine;
using System.Collections.Generic;


public class AutoObjectiveManager {
	/// <summary>
	/// SortedDictionary keeps keys ascending, so the lowest priority number is tried first;
	/// objectives at priorities 2 and 0 are searched as 0, then 2.
	/// </summary>
	SortedDictionary<int, List<AutoObjective>> objectives = new SortedDictionary<int, List<AutoObjective>>();

    public bool dirtyForGetNext {
        get;
        protected set;
    }

    public void Add(AutoObjective objective) {
        Add(new AutoObjective[] { objective });
    }

    public void Add(AutoObjective[] objectiveArray)
    {
        foreach (var o in objectiveArray)
        {
            if (!objectives.ContainsKey(o.priority))
            {
                objectives[o.priority] = new List<AutoObjective>();
            }
            objectives[o.priority].Add(o);
        }
        dirtyForGetNext = true;
    }

    public void Clear() {
        objectives.Clear();
    }

    public AutoObjective GetNext() {
        dirtyForGetNext = false;
        if (objectives.Count == 0) {
            return null;
        }

        if (FightMgr.Instance.activeWarrior == null) {
            return null;
        }

        Vector3 activeWarriorPos = FightMgr.Instance.activeWarrior.transform.position;
        // The keys are copied because a group can be removed from the dictionary inside the loop,
        // which would break enumeration over the live key collection.
        List<int> priorityKeys = new List<int>(objectives.Keys);
        foreach (int key in priorityKeys) {
            List<AutoObjective> list = objectives[key];
            int index = -1;
            float distanceMin = -1f;
            // Walking from the end lets RemoveAt drop completed entries without skipping the
            // element that shifts into the removed slot.
            int i = list.Count;
            while (i > 0) {
                i--;
                if (list[i].isComplete) {
                    list.RemoveAt(i);
                }
            }

            i = list.Count;
            while (i > 0)
            {
                i--;
                // A negative distanceMin means no candidate yet. Later entries replace the pick
                // only when strictly closer, so among equal distances the highest index wins.
                if (distanceMin < 0)
                {
                    distanceMin = Vector3.Distance(activeWarriorPos, list[i].transform.position);
                    index = i;
                }
                else if (Vector3.Distance(activeWarriorPos, list[i].transform.position) < distanceMin)
                {
                    distanceMin = Vector3.Distance(activeWarriorPos, list[i].transform.position);
                    index = i;
                }
            }

            // Only a group left empty after pruning is removed, and the search then moves on to
            // the next priority.
            if (index >= 0)
            {
                return list[index];
            }
            else {
                objectives.Remove(key);
            }
        }
        return null;
    }

    public void UpdateWarriorAutoObjective(Warrior unit, bool autoObjectiveActive
        , bool pauseAutoObjective = false) {
        WarriorAutoObjectiveHandler handler = GetAutoObjectiveHandler(unit);
    }

    /// <summary>
    /// Reuses the warrior's handler component, adding one the first time it is asked for.
    /// </summary>
    WarriorAutoObjectiveHandler GetAutoObjectiveHandler(Warrior warrior) {
        WarriorAutoObjectiveHandler handler = warrior.gameObject.GetComponent<WarriorAutoObjectiveHandler>();
        if (handler == null) {
            handler = warrior.gameObject.AddComponent<WarriorAutoObjectiveHandler>();
        }
        return handler;
    }
}
