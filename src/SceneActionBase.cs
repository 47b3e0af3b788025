using UnityEngine;

/// <summary>
/// One step of a scene trigger's sequence; the trigger waits while it is busy before the next.
/// </summary>
public class SceneActionBase : MonoBehaviour
{
    public bool isBusy;

    public virtual void DoAction()
    {
    }
}
