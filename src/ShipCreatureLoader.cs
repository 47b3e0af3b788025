/*
 * Spawns an AI-controlled ship creature from shipEntry at this object's position and rotation. In
 * play mode only, Start calls CreateNow. When ShipLoader delivers the ship, OnCreateSucc gives it
 * an id, team and template and registers it with BattleMgr. It also copies any trigger, sets up
 * the HUD and AI, and can send the ship toward desTransform. Afterwards this placeholder object is
 * destroyed, or it becomes the ship's parent when isAttachParent is set.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Rendering;

public class ShipCreatureLoader : UnityEngine.MonoBehaviour
{
    public int shipEntry;

    public bool isAttachParent = false;
    public int  pid = -1;
    public CombatUnitTeams eTeam = CombatUnitTeams.Creature;
    public Transform desTransform;
    /// <summary>
    /// Supplies ids for ships with no explicit pid. It counts down, so the first such ship gets
    /// -101 and the next -102.
    /// </summary>
    private static int creatureAutoPid = -100;

    void Start()
    {
        if (!Application.isPlaying)
            return;

        CreateNow( delegate(ShipCreature ship){

            if (!isAttachParent)
            {
                Destroy(this.gameObject);
            }
            else
            {
                ship.gameObject.transform.SetParent(this.gameObject.transform);
            }
        });
    }

    public void CreateNow(Action<ShipCreature> onLoaded = null)
    {
        ShipLoader.LoadShipCreatureAsyn(shipEntry, this.transform.position, this.transform.rotation, delegate(ShipCreature ship)
        {
            // A failed load ends here; neither OnCreateSucc nor onLoaded runs.
            if (ship == null)
                return;

            OnCreateSucc(ship);

            if (onLoaded != null)
                onLoaded(ship);
        });
    }

    private void OnCreateSucc(ShipCreature cre, bool isPreLoad = false)
    {
        ShipCreatureTemplate cTemplate = TemplateDict<int, ShipCreatureTemplate>.GetTemplate(shipEntry);

        // Any pid of -1 or below, the default included, takes an automatic negative id.
        if (pid <= -1)
        {
            ShipCreatureLoader.creatureAutoPid--;

            cre.creatureID = ShipCreatureLoader.creatureAutoPid;
            cre.pid = ShipCreatureLoader.creatureAutoPid;
        }
        else
        {
            cre.creatureID = pid;
            cre.pid = pid;
        }
        cre.creatureEntry = shipEntry;
        cre.templateData = cTemplate;

        cre.team = (int)this.eTeam;

        BattleMgr.Instance.AddUnit(cre);
        BattleMgr.Instance.creatureNum++;

        UnitTrigger selfTrigger = this.gameObject.GetComponent<UnitTrigger>();

        // The trigger is rebuilt on the ship's avatar node with this object's range.
        if (selfTrigger != null)
        {
            var trigger = NGUITools.AddMissingComponent<UnitTrigger>((cre.avatarNode).gameObject);
            trigger.range = selfTrigger.range;
            trigger.unit = cre;
            trigger.CreateTrigger();
        }

        var hudTarget = cre.GetComponent<HudTarget>();

        if (hudTarget != null)
        {
            // The HUD is created here with a fixed panel name and screen handle 3, instead of
            // automatically.
            hudTarget.autoCreateHudPanel = false;
            hudTarget.CreateHudPanel("NormalShipHudPanel", 3);
        }


        StateMachineShipAI ai = null;
        // Melee and ranged ships get matching AI; any other type gets none.
        if (cre.shipType == ShipType.Melee)
            ai = cre.gameObject.AddComponent<MeleeShipStateAI>();
        else if (cre.shipType == ShipType.Ranged)
            ai = cre.gameObject.AddComponent<RangedShipStateAI>();

        if (ai != null)
        {
            ai.gameunit = cre;
            cre.ai = ai;
        }

        if (desTransform != null && ai != null)
        {
            // Deferred, so the move starts after the ship has finished setting up. A ship without
            // an AI is not sent.
            cre.YieldExecute(delegate()
            {
                ai.RuntoDest(desTransform.position);
            });
        }
    }
    
}
