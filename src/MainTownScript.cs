/*
 * Sets up the main town scene: Start records the main camera, shows the toolbar and head-data
 * panels, and two seconds later shows the automatic popups and tells Lua the scene has loaded.
 * Ready4Logic waits about one second of frame time for the main player and shows the error box if
 * none appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainTownScript : LevelScriptBase
{
    public Camera cityCamera;
    public float zPosition;

    public static MainTownScript Instance { get; private set; }

    private Warrior mainWarrior;

    private bool IsReady = false;

    void Start()
    {
        Instance = this;
        cityCamera = Camera.main;
        // moveCamera is inherited from LevelScriptBase and points at the main camera's object.
        moveCamera = Camera.main.gameObject;
        ShowCityUI();
    }

    IEnumerator Ready4Logic()
    {
        float timeout = 1f;
        while (Player.mainPlayer == null)
        {
            if (timeout < 0f)
            {
                MessageBoxPanel.Show(GameLocalization.GetErrorString(1), string.Empty,
                    MessageBoxButtonTypes.OK,
                    null);
                yield break;
            }
            yield return null;
            timeout -= Time.deltaTime;
        }

        IsReady = true;
        yield break;
    }

    private void ShowCityUI()
    {
        Debug.Log("ShowCityUI");
        UIUtility.ShowPanel((int)MainUIRoot.UILayer.Main, "ToolbarPanel");
        UIUtility.ShowPanel("HeadDataPanel");

        StartCoroutine(ShowAutoPopupPanel());
    }

    protected override void Update()
    {
        base.Update();
    }

    IEnumerator ShowAutoPopupPanel()
    {
        // A fixed two-second delay, rather than waiting on a warrior controller as the city does.
        yield return new WaitForSeconds(2f);
        Scene.ShowAutoPopupPanel();
        LuaSystem.Instance().CacheCall("OnSceneLoaded", Scene.entry);
    }
}
