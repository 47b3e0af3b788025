using UnityEngine;

/// <summary>
/// A buff on a unit, a component on the effected unit's object. Init applies it; it wears off when
/// its lifetime runs out (a lifetime of 0 lasts until it is marked as expired), when it is marked
/// as expired or when the unit dies, and then removes itself.
/// </summary>
public class NormalBuff : MonoBehaviour
{
    public GameUnit effected;
    public GameUnit source;

    // Effects shown when the buff appears, on the unit while it lasts, and when it wears off.
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;

    /// <summary>
    /// Set by the buff itself to end at the next frame.
    /// </summary>
    public bool markAsExpired;

    public bool expired { get; private set; }

    protected CTimer lifeTimer = new CTimer();

    private bool applied;
    private GameObject[] activeEffects = new GameObject[2];

    public void Init(float lifetime)
    {
        lifeTimer.StartUp(lifetime);
        applied = true;
        CreateEffect(appearEffectId, -1);
        CreateEffect(effectId, 0);
        CreateEffect(effectId2, 1);
        OnApply();
    }

    protected virtual void Update()
    {
        if (!applied || expired)
        {
            return;
        }
        if (markAsExpired || lifeTimer.IsTimeOut() || effected == null || effected.isDead)
        {
            Expire();
        }
    }

    /// <summary>
    /// Ends the buff now: it is unapplied once and the component removed.
    /// </summary>
    public void Expire()
    {
        if (expired)
        {
            return;
        }
        expired = true;
        if (applied)
        {
            OnUnapply();
        }
        foreach (GameObject effect in activeEffects)
        {
            if (effect != null)
            {
                Destroy(effect);
            }
        }
        CreateEffect(disappearEffectId, -1);
        Destroy(this);
    }

    protected virtual void OnApply()
    {
    }

    protected virtual void OnUnapply()
    {
    }

    /// <summary>
    /// Creates an effect by its id on the unit; a slot of 0 or 1 keeps it until the buff ends.
    /// </summary>
    private void CreateEffect(string id, int slot)
    {
        int entry;
        if (string.IsNullOrEmpty(id) || !int.TryParse(id, out entry) || entry <= 0)
        {
            return;
        }
        Transform owner = transform;
        EffectCreator.CreateEffectAt(entry, owner.position, Vector3.zero, (GameObject eff) =>
        {
            if (eff == null)
            {
                return;
            }
            if (slot < 0 || this == null || expired)
            {
                return;
            }
            eff.transform.parent = owner;
            activeEffects[slot] = eff;
        });
    }
}
