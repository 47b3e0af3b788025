/*
 * Marks a scene object as a prioritised objective that counts as complete once flagged or
 * destroyed.
 */
using UnityEngine;

public class AutoObjective : MonoBehaviour {
    [HideInInspector]
    public bool isComplete = false;
    public int priority = 0;
    public AutoObjectiveTypes objectiveType = AutoObjectiveTypes.Normal;

    void OnDestroy() {
        isComplete = true;
    }

    public void SetComplete() {
        isComplete = true;
    }
}
