using UnityEngine;

/// <summary>
/// On a unit's model: passes the animator's root-motion callback on to the unit.
/// </summary>
public class AnimatorMoveSender : MonoBehaviour
{
    public GameUnit unit { get; private set; }

    public void Init(GameUnit owner)
    {
        unit = owner;
    }

    void OnAnimatorMove()
    {
        if (unit != null)
        {
            unit.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
        }
    }
}
