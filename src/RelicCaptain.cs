/*
 * Joystick-driven captain moving on the NavMesh. Awake adds a fast NavMeshAgent, registers itself
 * with KofJoystickEvent and a static property, and caches the main camera's FollowTargetCamera.
 * MoveTo steps relative to the current position, and GoTo heads for an absolute point and stops
 * within 3 units. The isRunning setter keeps the Animator's Run flag in sync, and Update pushes
 * the position to the camera every frame.
 */
using UnityEngine;

public class RelicCaptain : MonoBehaviour 
{
    public Animator ani;
    public UnityEngine.NavMeshAgent navAgent;
    private FollowTargetCamera followTargetCamera;
    private bool _isRunning = false;
    /// <summary>
    /// Holds the instance set in Awake. Any instance's OnDestroy clears it, even if a newer
    /// instance replaced it.
    /// </summary>
    public static RelicCaptain relicCaptain
    {
        get;
        set;
    }

    public bool isRunning
    {
        get
        {
            return _isRunning;
        }
        set
        {
            // The Animator is touched only when the value changes.
            if (_isRunning != value)
            {
                if (value)
                {
                    ani.SetBool("Run", true);
                }
                else
                {
                    ani.SetBool("Run", false);
                }
            }
            _isRunning = value;

        }
    }



	void Awake () 
	{
        // A new agent is always added; one already on the object is not reused.
        navAgent = gameObject.AddComponent<UnityEngine.NavMeshAgent>();
        navAgent.acceleration = 100f;
        navAgent.speed = 10f;
        navAgent.angularSpeed = 360.0f;
        KofJoystickEvent.Instance.relicCaptain = this;
        followTargetCamera = Camera.main.GetComponent<FollowTargetCamera>();
        relicCaptain = this;
	}

    void OnDestroy()
    {
        relicCaptain = null;
    }

    public void StopMove()
    {
        isRunning = false;
        navAgent.Stop();
        isAutoRunning = false;
    }

    public void MoveTo(Vector3 direct)
    {
        navAgent.SetDestination(transform.position + direct);
        isRunning = true;
        isAutoRunning = false;
    }

    bool isAutoRunning = false;
    Vector3 autoRunPos;
    public void GoTo(Vector3 pos)
    {
        navAgent.SetDestination(pos);
        isRunning = true;
        isAutoRunning = true;
        autoRunPos = pos;
    }

	// Update is called once per frame
	void Update () {
        if (followTargetCamera != null)
        {
            followTargetCamera.UpdateTargetPosImmediate(transform.position);
        }
        if (isAutoRunning)
        {
            // Stops the agent once it is within 3 units of the GoTo point, so the run ends before
            // the exact destination.
            if ((autoRunPos - transform.position).magnitude < 3)
            {
                isAutoRunning = false;
                isRunning = false;
                navAgent.Stop();
            }
        }
	}

    public void Dig()
    {
        ani.Play("Spell0");
    }
}
