/*
 * A node in the boss route. On Awake it snaps to the nearest NavMesh point within 2 units, and
 * when the boss reaches it, it activates the listed objects.
 */
using UnityEngine;
using KFrame;

public class LevelGoldStageBossWaypoint : MonoBehaviour
{
    public LevelGoldStageBossWaypoint nextWaypoint;
    public GameObject[] activateGoOnReach;

    private void Awake()
    {
        NavMeshHit hit;
        if(NavMesh.SamplePosition(transform.position, out hit, 2.0f, NavMesh.AllAreas))
        {
            transform.position = hit.position;
        }
    }

    void OnWaypointReach()
    {
        foreach (GameObject go in activateGoOnReach)
            go.SetActive(true);
    }
}
