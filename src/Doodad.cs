using UnityEngine;

/// <summary>
/// A scene object the player touches or walks into (building, trap, trigger). It relays trigger
/// contacts to OnEnter/OnExit and mouse or touch presses to OnPress/UnOnPress/OnClick, and ignores
/// them while disabled.
/// </summary>
public class Doodad : MonoBehaviour
{
    /// <summary>
    /// The goals that open this object (a trigger waiting for kills).
    /// </summary>
    public System.Collections.Generic.List<Objective> objectives = new System.Collections.Generic.List<Objective>();

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void OnEnter(GameObject other)
    {
    }

    public virtual void OnExit(GameObject other)
    {
    }

    public virtual void OnPress()
    {
    }

    public virtual void UnOnPress()
    {
    }

    public virtual void OnClick()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (enabled)
        {
            OnEnter(other.gameObject);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (enabled)
        {
            OnExit(other.gameObject);
        }
    }

    void OnMouseDown()
    {
        if (enabled)
        {
            OnPress();
        }
    }

    void OnMouseUp()
    {
        if (enabled)
        {
            UnOnPress();
        }
    }

    void OnMouseUpAsButton()
    {
        if (enabled)
        {
            OnClick();
        }
    }
}
