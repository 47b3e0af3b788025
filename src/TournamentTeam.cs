/*
 * Builds tournament warriors from a template entry plus combat stats, and groups them into a
 * two-part team. Warriors are added to firstTeam or secondTeam, each ignoring a repeat of the same
 * instance, and UnionTeam then lays both out in fullTeam as six fixed slots.
 */
using System;
using System.Collections.Generic;

public class TournamentWarrior
{
    public WarriorCardTemplate warriorTemplate;

    public Property combatProperty;

    public static TournamentWarrior Create(int entry, Property prop)
    {
        var tourWar = new TournamentWarrior();

        tourWar.warriorTemplate = TemplateDict<int, WarriorCardTemplate>.GetTemplate(entry);

        // Holds a new Property built from prop rather than prop itself.
        tourWar.combatProperty = new Property(prop);

        return tourWar;
    }

    public static TournamentWarrior TestWarrior()
    {
        var prop = new Property();
        prop.maxHP = UnityEngine.Random.Range(400.0f, 1200.0f);
        prop.damage = UnityEngine.Random.Range(50.0f, 100.0f);
        prop.armor = UnityEngine.Random.Range(30.0f, 80.0f);
        prop.crit = UnityEngine.Random.Range(0.1f, 0.9f);
        prop.critDmgRatio = UnityEngine.Random.Range(1.0f, 5.0f);
        prop.dodge = UnityEngine.Random.Range(0.1f, 0.6f);

        // Random stats in fixed ranges on one fixed template entry, so each call gives a different
        // warrior.
        return Create(11011001, prop);
    }
}

public class TournamentTeam
{
    public List<TournamentWarrior> firstTeam = new List<TournamentWarrior>();

    public List<TournamentWarrior> secondTeam = new List<TournamentWarrior>();

    public List<TournamentWarrior> fullTeam = new List<TournamentWarrior>();

    public bool hasVictory;

    public void AddFirstWarrior(TournamentWarrior tourWar)
    {
        if (!firstTeam.Contains(tourWar))
        {
            firstTeam.Add(tourWar);
        }
    }

    public void AddSecondWarrior(TournamentWarrior tourWar)
    {
        if (!secondTeam.Contains(tourWar))
        {
            secondTeam.Add(tourWar);
        }
    }

    public void UnionTeam()
    {
        fullTeam.Clear();
        // fullTeam always ends with exactly six slots, three per part; null fills missing places
        // and cards past the third are dropped, so a first team of two gives a, b, null.
        for (int i = 0; i < 3; ++i)
        {
            if (firstTeam.Count <= i)
            {
                fullTeam.Add(null);
                continue;
            }

            fullTeam.Add(firstTeam[i]);
        }

        for (int i = 0; i < 3; ++i)
        {
            if (secondTeam.Count <= i)
            {
                fullTeam.Add(null);
                continue;
            }

            fullTeam.Add(secondTeam[i]);
        }
    }

    public void Clear()
    {
        // fullTeam keeps its old slots until UnionTeam runs again.
        hasVictory = false;
        firstTeam.Clear();
        secondTeam.Clear();
    }
}
