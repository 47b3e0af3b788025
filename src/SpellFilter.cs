using UnityEngine;

/// <summary>
/// Names a unit's special spells; prologueSpell is cast when the hero first appears.
/// </summary>
public class SpellFilter : MonoBehaviour
{
    public NormalSpellBase prologueSpell;
    public NormalSpellBase ultimateSpell;
}
