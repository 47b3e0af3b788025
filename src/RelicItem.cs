/*
 * Makes a clickable relic that the relic captain can dig up. On start it loads an optional model
 * and keeps its Animator. A click either sends the captain toward the relic or, within 3 units,
 * digs it. Digging plays the model's animation, reports the position to Lua and destroys the
 * object 3 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RelicItem : Doodad
{
    public int avatarId;
    private Animator ani;
    private bool isDiged;

    public override void Start()
    {
        base.Start();
        this.CreateAvatar();
    }

    private void CreateAvatar()
    {
        // An avatarId of 0 means the relic loads no model, so ani stays null.
        if (this.avatarId == 0)
        {
            return;
        }
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(this.avatarId);
        // Loading completes through the callback, which parents the model under this relic and
        // caches its Animator for the dig.
        AvatarLoader.Load(template, delegate (GameObject model)
        {
            TypeExtention.AttachTo(model.transform, this.transform, true);
            this.ani = model.GetComponent<Animator>();
        });
    }

    public override void OnClick()
    {
        // isDiged makes a second click after digging do nothing, so a relic is dug and reported
        // only once.
        if (this.isDiged)
        {
            return;
        }
        // With no relic captain in the scene a click has no effect.
        if (RelicCaptain.relicCaptain != null)
        {
            if ((RelicCaptain.relicCaptain.transform.position - base.transform.position).magnitude < 3f)
            {
                this.OnDig();
            }
            else
            {
                RelicCaptain.relicCaptain.GoTo(base.transform.position);
            }
        }
    }

    private void OnDig()
    {
        RelicCaptain.relicCaptain.Dig();
        // A relic with no model (avatarId 0) or whose model has not loaded has no animation to play.
        if (this.ani != null)
        {
            this.ani.Play("Dead");
        }
        this.isDiged = true;
        Vector3 position = base.transform.position;
        // The Lua handler receives the fixed value 11 and the relic's x, y and z coordinates.
        LuaSystem.Instance().CacheCall("OnDigRelic", new object[]
        {
            11,
            position.x,
            position.y,
            position.z
        });
        base.StartCoroutine(this.DelayDo());
    }

    /// <summary>
    /// After 3 seconds it turns off the relic's NavMeshObstacle and then destroys the relic's
    /// object.
    /// </summary>
    private IEnumerator DelayDo()
    {
        yield return new WaitForSeconds(3f);
        base.gameObject.GetComponent<NavMeshObstacle>().enabled = false;
        UnityEngine.Object.Destroy(base.gameObject);
        yield break;
    }
}
