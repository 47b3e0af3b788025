/*
 * Hands Unity's OnAnimatorMove callback to the move set through Init, and does nothing while none
 * is set.
 */
using UnityEngine;

public class UnitOnAnimatorMove : MonoBehaviour {
    private Animator animator;

    [HideInInspector]
    public float lastEnableTime;
    public IAnimatorMove move;

    void Awake() {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// True once more than one second of Time.time has passed since lastEnableTime.
    /// </summary>
    public bool IsCanDisable() {
        return Time.time - lastEnableTime > 1f;
    }
    public void Init(IAnimatorMove move) {
        this.move = move;
    }

    void OnAnimatorMove() {
        if (move != null) {
            move.OnAnimatorMove();
        }
    }
}
