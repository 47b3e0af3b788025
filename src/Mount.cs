/*
 * GameUnit that trails a followed unit and now and then plays a show animation. Each Update it
 * stops when closer than 2.5 units and runs toward the target beyond 5, keeping its current motion
 * in between. While not running, a timer fires the Show trigger after a random whole number of
 * seconds from 10 to 24.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mount : GameUnit
{       
    public Transform bindPoint;

    GameUnit following = null;

    float autoShowOffTimer = 0;
    [System.NonSerialized]
    public bool autoShowOff = true;
    float nextAutoSHowOffTime = 5;

    protected override void Start()
    {
        base.Start();

        // Replaces any inspector value with the child found by name.
        bindPoint = transform.FindRecursively("pc00");

        navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        navAgent.avoidancePriority = 99;

        nextAutoSHowOffTime = Random.Range(10, 25);
    }

    protected override void Update()
    {
        if (!isDead && following != null)
        {
            float d = (transform.position - following.transform.position).magnitude;
            // Between 2.5 and 5 units neither branch runs, which keeps the mount from starting and
            // stopping every frame at a single threshold.
            if (d < 2.5f)
            {
                Stop();
            }
            else
            if (d > 5.0f)
            {
                RunTo(following.transform.position);
            }
        }

        if (autoShowOff)
        {
            if (animator.GetBool("Run"))
            {
                // Running resets the timer, so the show animation needs an unbroken stretch
                // without running.
                autoShowOffTimer = 0;
            }
            else
            {
                autoShowOffTimer += Time.deltaTime;
                if (autoShowOffTimer > nextAutoSHowOffTime)
                {
                    autoShowOffTimer = 0;
                    nextAutoSHowOffTime = Random.Range(10, 25);

                    ShowOff();
                }
            }
        }

        base.Update();
    }

    public void ShowOff()
    {
        animator.SetTrigger("Show");
    }

    public void Follow(GameUnit target)
    {      
        following = target;
    }

    public void StopFollow()
    {       
        following = null;       
    }

}
