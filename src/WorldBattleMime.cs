/*
 * A clickable battle building registered with the PK battle controller once that controller
 * exists. A click from more than three units away asks Lua to walk the hero there. A closer click
 * stops the hero and reports mimeId to the controller. The camp value is passed on to the
 * building's HUD panel, and Hide switches off the avatar, the HUD panel and the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Proto;

public class WorldBattleMime : CityBuilding
{
    [HideInInspector]
    public int mimeId = 0;
    /// <summary>
    /// Write-only. A repeated value is ignored once shown, and the HUD panel is fetched on first
    /// need. If the panel is still missing, the value is stored and shown by a later write.
    /// </summary>
    public int camp
    {
        set
        {
            if (value == _camp && hud != null)
            {
                return;
            }
            _camp = value;

            if (hud == null && hudTarget != null && hudTarget.hudPanel != null)
            {
                hud = hudTarget.hudPanel as WorldBattleMimeHudPanel;
            }
            if (hud == null)
                return;

            hud.camp = _camp;
        }
    }

    private int _camp;
    private WorldBattleMimeHudPanel hud;

    //替换obj的avatar
    public GameObject objAvatar;

    public override void Start()
    {
        base.Start();
        StartCoroutine(DelayAdd());
    }

    /// <summary>
    /// Polls each frame until the battle controller exists, so the building registers even if it
    /// starts first.
    /// </summary>
    IEnumerator DelayAdd()
    {
        while (ControllerPKBattle.Instance == null)
        {
            yield return null;
        }

        ControllerPKBattle.Instance.AddMine(this);
    }

    public override void OnClick()
    {
        if (ControllerPKBattle.Instance == null)
            return;

        // nextCheck is inherited from CityBuilding.
        nextCheck = false;

        if (FightMgr.Instance.activeWarrior != null)
        {
            // Beyond three units, Lua's WalkToNpc gets this building and the click goes no
            // further.
            if ((FightMgr.Instance.activeWarrior.transform.position - this.transform.position).magnitude > 3f)
            {
                LuaSystem.Instance().CacheCall("WalkToNpc", this);
                return;
            }
        }

        if (FightMgr.Instance != null && FightMgr.Instance.activeWarrior != null)
        {
            FightMgr.Instance.activeWarrior.GetWarriorController().StopRun();
        }

        ControllerPKBattle.Instance.OnClickMime(this.mimeId);
    }

    public void Hide()
    {
        if (objAvatar != null)
            objAvatar.SetActive(false);
        if (hudTarget != null && hudTarget.hudPanel != null)
            hudTarget.hudPanel.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
