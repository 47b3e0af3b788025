using UnityEngine;

/// <summary>
/// The club boss's timed fight: once begun the boss attacks whoever is near for the fight's time.
/// </summary>
public class ClubStageTimerSpell : MonoBehaviour
{
    public float fightTime = 120f;
    public bool isFighting { get; private set; }
    public float startTime { get; private set; }

    public void BeginClubStageFight()
    {
        isFighting = true;
        startTime = Time.time;
    }

    public float leftTime
    {
        get { return isFighting ? Mathf.Max(0f, fightTime - (Time.time - startTime)) : fightTime; }
    }
}
