/*
 * Handles world map buildings: each creates its HUD after a delay, scales its model while pressed
 * and runs a Lua string when clicked. Static helpers find a building by map id and show or hide
 * all of them. PlayFunctionOpenEffect moves a camera to an anchor, plays an effect and moves it
 * back. It pauses every enabled LookTargetCamera while it runs and calls onFinish at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class WorldMapBuilding : Doodad
{
    public string buildingName = string.Empty;
    public HudTarget hudTarget;
    public GameObject objModel;
    
    public int idWorldMap;

    public EffectAutoDestruct effectOnFunctionOpen;
    public Transform cameraPosOnFunctionOpen;


    private static WorldMapBuilding[] s_allWorldMapBuilding;
    /// <summary>
    /// Searches all loaded active buildings on each call and returns the first with the id, or
    /// null.
    /// </summary>
    public static WorldMapBuilding FindWithBuildingID(int nIDMap)
    {
        WorldMapBuilding[] buildings = WorldMapBuilding.FindObjectsOfType<WorldMapBuilding>();
        foreach (WorldMapBuilding building in buildings)
        {
            if (building.idWorldMap == nIDMap)
                return building;
        }

        return null;
    }
    public static void ShowAllWorldMapBuilding(bool bShow)
    {
        // FindObjectsOfType finds only active objects, so once the buildings are hidden the search
        // is empty. The cached array lets a later call show them again.
        WorldMapBuilding[] buildings = WorldMapBuilding.FindObjectsOfType<WorldMapBuilding>();
        if (buildings != null && buildings.Length > 0)
        {
            s_allWorldMapBuilding = buildings;
        }

        if (null == s_allWorldMapBuilding)
            return;

        foreach (WorldMapBuilding building in s_allWorldMapBuilding)
        {
            // hudTarget is used without a null check, so every building needs one.
            building.hudTarget.gameObject.SetActive(bShow);
            building.gameObject.SetActive(bShow);
        }
    }

    public override void Awake()
    {
        base.Awake();
        if (hudTarget != null)
        {
            // The HUD panel is created by ShowHud after a delay instead.
            hudTarget.autoCreateHudPanel = false;
        }
    }

    public override void Start()
    {
        base.Start();
        StartCoroutine(ShowHud());
    }

    IEnumerator ShowHud()
    {
        //等待一会儿再创建，不然可能没有scene
        yield return new WaitForSeconds(1.4f);
        if (hudTarget != null)
        {
            hudTarget.CreateHudPanel("worldmapbuilding_hud", (int)MainUIRoot.UILayer.Toolbar);
        }
        yield return null;
    }

    public override void OnPress()
    {
        if (objModel != null)
        {
            // Pressing grows the model to 1.3 times its size over 0.2 seconds, and UnOnPress
            // returns it to 1.
            iTween.ScaleTo(objModel, new Vector3(1.3f, 1.3f, 1.3f), 0.2f);
        }
    }

    public override void UnOnPress()
    {
        if (objModel != null)
        {
            iTween.ScaleTo(objModel, new Vector3(1.0f, 1.0f, 1.0f), 0.2f);
        }
    }

    public string luaFunction;
    public override void OnClick()
    {
        // luaFunction is run as a Lua script source string.
        LuaSystem.Instance().RunScript(luaFunction);
    }

    public void PlayFunctionOpenEffect(Camera camera, System.Action onFinish)
    {
        StartCoroutine(PlayFunctionOpenEffectInternal(camera, onFinish));
    }

    IEnumerator PlayFunctionOpenEffectInternal(Camera camera, System.Action onFinish)
    {
        // Only controllers that were enabled are recorded, so the end step re-enables those and
        // leaves others as they were.
        LookTargetCamera[] ctrls = FindObjectsOfType<LookTargetCamera>();
        List<LookTargetCamera> enabledCtrls = new List<LookTargetCamera>();
        foreach (LookTargetCamera ctrl in ctrls)
        {
            if (ctrl.enabled)
            {
                enabledCtrls.Add(ctrl);
                ctrl.enabled = false;
            }
        }

        yield return new WaitForSeconds(0.4f);

        Vector3 startPos = camera.transform.position;
        Quaternion startRot = camera.transform.rotation;

        float tmr = 0f;
        float duration = 1f;
        // t is tmr/duration and may pass 1 on the last frame, which Lerp clamps. With frames of
        // 0.25 seconds the move takes four frames.
        while (duration > tmr)
        {
            tmr += Time.deltaTime;
            Vector3 pos = Vector3.Lerp(startPos, cameraPosOnFunctionOpen.position, tmr / duration);
            Quaternion rot = Quaternion.Lerp(startRot, cameraPosOnFunctionOpen.rotation, tmr / duration);
            camera.transform.position = pos;
            camera.transform.rotation = rot;
            yield return null;
        }
        camera.transform.position = cameraPosOnFunctionOpen.position;
        camera.transform.rotation = cameraPosOnFunctionOpen.rotation;

        if (effectOnFunctionOpen != null)
        {
            effectOnFunctionOpen.gameObject.SetActive(true);

            // A destroyed object compares equal to null in Unity, so this waits until the effect
            // object is destroyed.
            while (effectOnFunctionOpen != null)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.4f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        tmr = 0f;
        duration = 0.6f;
        // The return trip takes 0.6 seconds, followed by a snap to the exact start pose.
        while (duration > tmr)
        {
            tmr += Time.deltaTime;
            Vector3 pos = Vector3.Lerp(cameraPosOnFunctionOpen.position, startPos, tmr / duration);
            Quaternion rot = Quaternion.Lerp(cameraPosOnFunctionOpen.rotation, startRot, tmr / duration);
            camera.transform.position = pos;
            camera.transform.rotation = rot;
            yield return null;
        }
        camera.transform.position = startPos;
        camera.transform.rotation = startRot;

        yield return new WaitForSeconds(0.1f);

        foreach (LookTargetCamera ctrl in enabledCtrls)
        {
            ctrl.enabled = true;
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
