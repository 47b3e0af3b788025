using UnityEngine;

/// <summary>
/// A totem that fires when a unit walks into its trigger: the source's enemies (or friends, with
/// affectFriends) get its spell effects from the source. With destroyOnTrigger it fires once.
/// </summary>
public class SimpleTriggerTotem : MonoBehaviour
{
    public GameUnit source;
    public SpellEffectBase[] spellEffects;
    public bool affectFriends;
    public bool destroyOnTrigger = true;

    private bool fired;

    protected virtual void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        GameUnit unit = other == null ? null : other.GetComponent<GameUnit>();
        if (fired || source == null || unit == null || unit.isDead)
        {
            return;
        }
        if (affectFriends ? GameUnit.Side(unit.team) != GameUnit.Side(source.team) : !GameUnit.IsEnemy(source, unit))
        {
            return;
        }
        if (spellEffects != null)
        {
            foreach (SpellEffectBase effect in spellEffects)
            {
                if (effect != null)
                {
                    effect.DoEffect(unit, source);
                }
            }
        }
        if (destroyOnTrigger)
        {
            fired = true;
            Destroy(gameObject);
        }
    }
}
