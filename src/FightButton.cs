using UnityEngine;

/// <summary>
/// A button of the fight bar that the tutorial can lock.
/// </summary>
public class FightButton : MonoBehaviour
{
    public bool isLocked { get; private set; }

    public void SetLock(bool locked)
    {
        isLocked = locked;
    }
}
