/*
 * Vehicle waypoint linking to the next one; on Awake it snaps onto the nearest navmesh point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Galaxy;
public class LevelVehicleWaypoint : MonoBehaviour
{
	public LevelVehicleWaypoint nextWaypoint;
	public GameObject[] activateGoOnReach;
	
    private void Awake()
    {
        NavMeshHit navhit;
        // Beyond 2 units of any navmesh area, the position is left unchanged.
        if (NavMesh.SamplePosition(this.transform.position, out navhit, 2f, NavMesh.AllAreas))
        {
            this.transform.position = navhit.position;
        }       
    }
	
	void OnWaypointReach()
	{
	}
}
