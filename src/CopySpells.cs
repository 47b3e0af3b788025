using System.Reflection;
using UnityEngine;

/// <summary>
/// Gives one object copies of another's spells.
/// </summary>
public static class CopySpells
{
    /// <summary>
    /// Adds to target a copy of each normal spell on source, with its public and serialized fields.
    /// </summary>
    public static void CopyNormalSpells(GameObject source, GameObject target)
    {
        foreach (NormalSpellBase spell in source.GetComponents<NormalSpellBase>())
        {
            Component copy = target.AddComponent(spell.GetType());
            for (System.Type t = spell.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsPublic || field.GetCustomAttributes(typeof(SerializeField), false).Length > 0)
                    {
                        field.SetValue(copy, field.GetValue(spell));
                    }
                }
            }
        }
    }
}
