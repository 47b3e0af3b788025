/*
 * Plays a list of scene actions in order on request, one at a time, waiting while each is busy and
 * skipping null entries. isTriggerFinished is cleared on start and set once the last action is
 * done, so other code can poll it. It sets no GameMode flags and uses no delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerFromAction : Doodad
{
    [HideInInspector]
    public bool isTriggerFinished;

    public List<SceneActionBase> actions = new List<SceneActionBase>();

    public override void Start()
    {
        base.Start();
    }

    public void StartTrigger()
    {
        this.isTriggerFinished = false;
        base.StartCoroutine(this.StartTriggerInternal());
    }

    private IEnumerator StartTriggerInternal()
    {
        for (int i = 0; i < this.actions.Count; i++)
        {
            if (this.actions[i] != null)
            {
                this.actions[i].DoAction();
                while (this.actions[i].isBusy)
                {
                    yield return null;
                }
            }
        }
        this.isTriggerFinished = true;
        yield break;
    }
}
