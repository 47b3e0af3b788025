using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An aura around the totem: the source's enemies (or friends, with affectFriends) within range
/// have modField changed by modValue while they stay inside, and back when they leave or the
/// totem goes.
/// </summary>
public class SimpleAuraTotem : MonoBehaviour
{
    public GameUnit source;
    public float range = 3f;
    public bool affectFriends;
    public PropModField modField;
    public float modValue;

    private List<GameUnit> affected = new List<GameUnit>();

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (source == null)
        {
            return;
        }
        GameUnit[] inRange = affectFriends ? source.FindFriendsInRadius(transform.position, range) : source.FindEnemiesInRadius(transform.position, range);
        for (int i = affected.Count - 1; i >= 0; --i)
        {
            if (affected[i] == null || System.Array.IndexOf(inRange, affected[i]) < 0)
            {
                Remove(affected[i]);
                affected.RemoveAt(i);
            }
        }
        foreach (GameUnit unit in inRange)
        {
            if (!affected.Contains(unit))
            {
                unit.ChangePropModValue(modField, modValue, true);
                affected.Add(unit);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        foreach (GameUnit unit in affected)
        {
            Remove(unit);
        }
        affected.Clear();
    }

    private void Remove(GameUnit unit)
    {
        if (unit != null)
        {
            unit.ChangePropModValue(modField, -modValue, false);
        }
    }
}
