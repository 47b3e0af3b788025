using UnityEngine;

/// <summary>
/// The captain aboard a ship, built from the captain's AI prefab under the ship's "Captain" node.
/// Its spell components are the ship's spells.
/// </summary>
public class Captain : MonoBehaviour
{
    public int captainId;
    public Ship ship;
    public string captainName = string.Empty;

    /// <summary>
    /// The charge of the captain's ultimate spell.
    /// </summary>
    public float spellValue { get; set; }

    public SpellFilter spellFilter
    {
        get { return GetComponent<SpellFilter>(); }
    }
}
