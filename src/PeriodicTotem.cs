using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every interval, the source's enemies (or friends, with affectFriends) within range get
/// DoEffect(unit, true); a unit that has left gets DoEffect(unit, false), and so do all at the
/// end. A lifetime of 0 lasts until the totem is destroyed.
/// </summary>
public class PeriodicTotem : MonoBehaviour
{
    public GameUnit source;
    public float range = 3f;
    public float interval = 1f;
    public float lifetime;
    public bool affectFriends;

    private CTimer tickTimer = new CTimer();
    private CTimer lifeTimer = new CTimer();
    private List<GameUnit> affected = new List<GameUnit>();

    protected virtual void Start()
    {
        tickTimer.StartUp(interval);
        lifeTimer.StartUp(lifetime);
    }

    protected virtual void Update()
    {
        if (lifeTimer.IsTimeOut())
        {
            lifeTimer.Clear();
            tickTimer.Clear();
            EndAll();
            Destroy(gameObject);
            return;
        }
        if (source == null || !tickTimer.ToNextTime())
        {
            return;
        }
        GameUnit[] inRange = affectFriends ? source.FindFriendsInRadius(transform.position, range) : source.FindEnemiesInRadius(transform.position, range);
        for (int i = affected.Count - 1; i >= 0; --i)
        {
            if (affected[i] == null || System.Array.IndexOf(inRange, affected[i]) < 0)
            {
                if (affected[i] != null)
                {
                    DoEffect(affected[i], false);
                }
                affected.RemoveAt(i);
            }
        }
        foreach (GameUnit unit in inRange)
        {
            DoEffect(unit, true);
            if (!affected.Contains(unit))
            {
                affected.Add(unit);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        EndAll();
    }

    protected virtual void DoEffect(GameUnit unit, bool apply)
    {
    }

    private void EndAll()
    {
        foreach (GameUnit unit in affected)
        {
            if (unit != null)
            {
                DoEffect(unit, false);
            }
        }
        affected.Clear();
    }
}
