/*
 * Holds a level's spell point transform and its array of group points.
 */
using UnityEngine;

namespace Kof.CreatePoints
{
    public class LevelPoints : MonoBehaviour
    {
        public Transform spellPoint;
        public GroupPoint[] groupPoints;

    }

}
