/*
 * Runs a list of scene actions in order after a delay, and coordinates several trigger components
 * on one GameObject. A subclass calls StartTrigger when its condition is met, which marks it
 * ready. A trigger without waitOtherTrigger plays its actions at once, while waiting ones start
 * only after every sibling is ready. GameMode.isActionMove is held on while a sequence plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTriggerBase : Doodad
{
    public LevelTypes levelType;

    public float delayDoAction;

    public bool waitOtherTrigger;

    public bool isPassNoTrigger;

    public bool justTriggerOnFirst = true;

    public List<SceneActionBase> actions = new List<SceneActionBase>();

    public bool isReadyTrigger { get; private set; }

    public override void Start()
    {
        // A trigger with no level type logs a warning and destroys its whole GameObject, taking
        // any sibling triggers with it.
        if (this.levelType == LevelTypes.None)
        {
            Debug.LogWarning(string.Format("SceneTrigger:{0} Error! NON-LEVELTYPE ", base.name));
            UnityEngine.Object.Destroy(base.gameObject);
        }
        else
        {
            base.Start();
        }
    }

    protected void StartTrigger()
    {
        this.isReadyTrigger = true;
        if (!this.waitOtherTrigger)
        {
            base.StartCoroutine(this.StartTriggerInternal());
        }
        // Siblings are all SceneTriggerBase components on this GameObject, this one included.
        List<SceneTriggerBase> waitingTriggers = new List<SceneTriggerBase>();
        SceneTriggerBase[] groupTriggers = base.GetComponents<SceneTriggerBase>();
        foreach (SceneTriggerBase trigger in groupTriggers)
        {
            // If any sibling is still not ready, the method returns here, leaving waiting triggers
            // idle. For example, with A not waiting and B waiting, B readying first starts
            // nothing, and A readying later runs A and then B.
            if (!trigger.isReadyTrigger)
            {
                return;
            }
            if (trigger.waitOtherTrigger)
            {
                waitingTriggers.Add(trigger);
            }
        }
        foreach (SceneTriggerBase waitingTrigger in waitingTriggers)
        {
            // The coroutine is hosted on this component but reads the waiting trigger's own delay
            // and action list.
            base.StartCoroutine(waitingTrigger.StartTriggerInternal());
        }
    }

    private IEnumerator StartTriggerInternal()
    {
        yield return new WaitForSeconds(this.delayDoAction);
        // isActionMove stays set for the whole sequence; actions run one at a time, each waiting
        // until isBusy clears, and null entries are skipped. Their end ends the action play.
        GameMode.isActionMove = true;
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
        GameMode.isActionMove = false;
        GameMode.isActionPlay = false;
        yield break;
    }

    private bool AllReadyTrigger()
    {
        SceneTriggerBase[] groupTriggers = base.GetComponents<SceneTriggerBase>();
        foreach (SceneTriggerBase trigger in groupTriggers)
        {
            if (!trigger.isReadyTrigger)
            {
                return false;
            }
        }
        return true;
    }

    protected bool IsStagePassed()
    {
        // Returns the first value the Lua call gives back, cast to a bool.
        return (bool)LuaSystem.Instance().CacheCall("IsThisStageOpen", new object[0])[0];
    }
}
