/*
 * Waits for the main player to exist and disables the component if the timeout, counted down by
 * frame time, runs out first.
 */
using UnityEngine;
using System.Collections;

public class CityTimeRequest : MonoBehaviour
{
    private bool isReady = false;
    public static int lstReqFriendBossAt = 0;

    IEnumerator Start()
    {
        yield return StartCoroutine(Ready4Logic());
        if (!isReady)
        {
            yield return null;
        }
    }

    IEnumerator Ready4Logic()
    {
        // Counted down by Time.deltaTime each frame the main player is missing.
        float timeout = 5000000f;
        while (Player.mainPlayer == null)
        {
            if (timeout < 0f)
            {
                enabled = false;
                yield break;
            }
            yield return null;
            timeout -= Time.deltaTime;
        }

        isReady = true;
        yield break;
    }
}
