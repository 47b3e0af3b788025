/*
 * Polls the main player's level every frame to start the actions at one exact level.
 */
using System.Collections;
using UnityEngine;

public class Trigger5 : SceneTriggerBase
{
    public int level;

    public float waittime = 1.2f;

    public override void Start()
    {
        base.Start();
        base.StartCoroutine(this.StartCheckLevel());
    }

    private IEnumerator StartCheckLevel()
    {
        for (; ; )
        {
            yield return null;
            // An equal level starts the actions; a higher one disables the trigger without firing,
            // and a lower one keeps it waiting.
            if (Player.mainPlayer.level == this.level)
            {
                base.StartTrigger();
                base.enabled = false;
                break;
            }
            if (Player.mainPlayer.level > this.level)
            {
                base.enabled = false;
                break;
            }
        }
        yield break;
    }
}
