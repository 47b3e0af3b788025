/*
 * Walks the gold-stage boss along a linked chain of waypoints and checks its progress every 0.2
 * seconds. When it reaches a waypoint, it notifies the waypoint and waits 3 seconds before heading
 * to the next one, or 1 second after the last. When the chain runs out, it hides the tip panel,
 * summarizes the level, disables the player controller and deactivates the boss. Start disables
 * the script if there is no GameUnit.
 */
using UnityEngine;
using KFrame;

public class LevelGoldStageBossAI : MonoBehaviour
{
    public LevelGoldStageBossWaypoint waypoint;
    GameUnit gameunit;
    float updateTimer;

	// Use this for initialization
	void Start () {
        gameunit = GetComponent<GameUnit>();
        if(gameunit == null)
        {
            enabled = false;
            return;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
            return;

	    updateTimer = 0.2f;

        if(waypoint == null)
        {
            UIUtility.HidePanel("VoiceoverLablePanel");
            LevelLoader.Instance.SummarizeLevel();

            if(ControllerPvE.Instance != null)
            {
                ControllerPvE.Instance.enabled = false;
            }

            this.gameObject.SetActive(false);
            this.enabled = false;
            return;
        }

        if (gameunit.CheckPosition(waypoint.transform.position))
        {
            waypoint.SendMessage("OnWaypointReach", SendMessageOptions.DontRequireReceiver);

            waypoint = waypoint.nextWaypoint;

            if (waypoint != null)
                updateTimer = 3;
            else
                updateTimer = 1;
        }
        else
        {
            gameunit.RunTo(waypoint.transform.position, 0.8f);
        }
	}

    /// <summary>
    /// Disabling the script stops Update, so a dead boss never reaches the end-of-chain summary.
    /// </summary>
    void OnDead()
    {
        UIUtility.HidePanel("VoiceoverLablePanel");
        this.enabled = false;
    }
}
