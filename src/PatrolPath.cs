/*
 * Holds an editor-placed patrol route. The serialized points refer to scene Transforms, and
 * InitRuntimePatrolPathPoint copies their positions into runtimePath, which NormalShipCreatureAI
 * reads through GetPatrolPath. Because the copy is taken in Start, moving a point's Transform
 * later does not change the route until InitRuntimePatrolPathPoint runs again. In the editor
 * outside play mode, OnDrawGizmos rebuilds the copy on every draw and shows the route in
 * pathColor.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PatrolPathPoint
{
    /// <summary>
    /// Points with no Transform are dropped from the runtime path, so an index there can differ
    /// from the same point's index in points.
    /// </summary>
    public Transform pathObj;
    public PatrolActions action;
    public string actionParam;
}

public class RuntimePatrolPathPoint
{
    public Vector3 position;
    public PatrolActions action;
    public string actionParam;
}

[ExecuteInEditMode]
public class PatrolPath : MonoBehaviour
{
    public PatrolTypes patrolType;

    RuntimePatrolPathPoint[] runtimePath;

    public Color pathColor = Color.white;
    public PatrolPathPoint[] points = new PatrolPathPoint[0];

    void Start()
    {
        InitRuntimePatrolPathPoint();
    }

    /// <summary>
    /// Builds a new array on each call, keeping the order of points and skipping entries without a
    /// Transform.
    /// </summary>
    public void InitRuntimePatrolPathPoint()
    {
        List<RuntimePatrolPathPoint> list = new List<RuntimePatrolPathPoint>();

        foreach (PatrolPathPoint point in points)
        {
            RuntimePatrolPathPoint p = new RuntimePatrolPathPoint();
            if (point.pathObj == null)
            {
                continue;
            }

            p.position = point.pathObj.position;
            p.action = point.action;
            p.actionParam = point.actionParam;
            list.Add(p);
        }

        runtimePath = list.ToArray();
    }

    /// <summary>
    /// Hands out the stored array itself, so callers share it with this component.
    /// </summary>
    public void GetPatrolPath(out PatrolTypes patrolType, out RuntimePatrolPathPoint[] path)
    {
        patrolType = this.patrolType;
        path = runtimePath;
    }

    void OnDrawGizmos()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            Start();
        }
      
        if (runtimePath == null || runtimePath.Length == 0)
        {
            return;
        }
        // With RndPoint any point may follow any other, so every pair is joined; 4 points draw 6
        // lines.
        if (patrolType == PatrolTypes.RndPoint)
        {
            for (int i = 0; i < runtimePath.Length; ++i)
            {
                for (int j = i + 1; j < runtimePath.Length; ++j)
                {
                    Gizmos.color = pathColor;
                    Gizmos.DrawLine(runtimePath[i].position, runtimePath[j].position);
                }
            }
        }
        else
        {
            RuntimePatrolPathPoint prev = null;

            for (int i = 0; i < runtimePath.Length; ++i)
            {
                RuntimePatrolPathPoint point = runtimePath[i];

                if (point == null)
                {
                    continue;
                }

                if (prev != null)
                {
                    Gizmos.color = pathColor;
                    Gizmos.DrawLine(prev.position, point.position);
                }

                prev = point;
            }

            //if cycle, draw return line.
            if (patrolType == PatrolTypes.Cycle)
            {
                if (runtimePath.Length > 0)
                {
                    if (prev != runtimePath[0])
                    {
                        Gizmos.color = pathColor;
                        Gizmos.DrawLine(prev.position, runtimePath[0].position);
                    }
                }
            }
        }
    }
}
