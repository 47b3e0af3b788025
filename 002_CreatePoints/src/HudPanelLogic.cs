using UnityEngine;

/// <summary>
/// A HUD panel bound to a HudTarget; it goes away with its target.
/// </summary>
public class HudPanelLogic : MonoBehaviour
{
    public HudTarget hudTarget;

    public virtual void Update()
    {
        if (hudTarget == null)
        {
            Destroy(gameObject);
        }
    }
}
