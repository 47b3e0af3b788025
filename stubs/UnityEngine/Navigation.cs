// Stand-in for the Unity engine: navigation. There is no baked mesh: an agent goes straight to its
// destination at its speed.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        Vector3 destination;
        bool moving;

        /// <summary>A new destination also sets a stopped agent going again, as the game's callers expect.</summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            moving = true;
            return true;
        }
        public void Stop() { moving = false; }

        void Update()
        {
            if (!moving) return;
            Vector3 to = destination - transform.position;
            float left = to.magnitude, step = speed * Time.deltaTime;
            if (step >= left)
            {
                transform.position = destination;
                moving = false;
                return;
            }
            Vector3 dir = to / left;
            transform.position += dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1E-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }

    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance,
        LowQualityObstacleAvoidance,
        MedQualityObstacleAvoidance,
        GoodQualityObstacleAvoidance,
        HighQualityObstacleAvoidance,
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public bool hit;
    }

    /// <summary>No baked mesh: every point is on it, so sampling returns the point itself.</summary>
    /// <summary>An obstacle agents go around; nothing is carved here.</summary>
    public class NavMeshObstacle : Behaviour
    {
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, hit = true };
            return true;
        }
    }
}
