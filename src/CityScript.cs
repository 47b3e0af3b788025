/*
 * Runs the city level: it waits for the main player, shows the city UI, places the spawn point and
 * loads the main player's captain warrior there. It then reloads that warrior whenever the captain
 * or its avatar changes. Start is a coroutine that keeps this order. The popups started by
 * ShowCityUI wait for the CityWarriorController that SpawnWarrior adds to the loaded warrior to
 * report its first camera look. On level 1 the UI is hidden, a scene trigger is switched on and
 * the spawn waits four seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CityScript : LevelScriptBase
{
    public Camera cityCamera;
    public Transform spawner;
    public float zPosition;

    public static CityScript Instance { get; private set; }

    /// <summary>
    /// The warrior now controlled in the city. SpawnWarrior destroys the previous one before
    /// storing a new one, so a reload does not leave the old body behind.
    /// </summary>
    private Warrior mainWarrior;

    /// <summary>
    /// Set by Ready4Logic only when the main player appeared before its timeout.
    /// </summary>
    private bool IsReady = false;

    IEnumerator Start()
    {
        // Set before any wait, so IsCityReady can find this script while Start is still waiting.
        Instance = this;
        yield return StartCoroutine(Ready4Logic());
        // The spawner faces along +x, and SpawnWarrior uses this rotation for every loaded
        // warrior.
        spawner.eulerAngles = new Vector3(0, 90f, 0);
        // Without a main player the error box is all there is.
        if (!IsReady)
        {
            yield break;
        }
        // While the scene is loading this waits a single frame, not until loading ends.
        if (Scene.isLoading)
        {
            yield return null;
        }

        cityCamera = Camera.main;

        ShowCityUI();

        // 初始化主宠出现的位置
        spawner.position = GetStartPos();

        // Waits for the main, toolbar and chat panels, so the hiding and HUD steps below have
        // their panels.
        while (!IsCityReady())
        {
            yield return null;
        }

        // On level 1 the camera is snapped to the fixed start point and the main and toolbar
        // panels are hidden once they appear. The warrior spawns four seconds later.
        if (Player.mainPlayer.level == 1)
        {
            Transform trigger5 = NGUITools.FindChild(transform.parent.gameObject, "SceneTrigger5");
            if (trigger5 != null)
            {
                trigger5.gameObject.SetActive(true);
            }

            LookTargetCamera cameraController = cityCamera.GetComponent<LookTargetCamera>();
            if (cameraController != null)
            {
                cameraController.targetPosition = spawner.position;
                cameraController.UpdateTargetPosImmediate(spawner.position);
            }
            StartCoroutine(HideCityUI());
            yield return new WaitForSeconds(4f);
        }

        // mountImmediately is true, so a captain with a mount appears already mounted.
        SpawnWarrior(Player.mainPlayer, true);
        Player.mainPlayer.BindWarriorCaptainChanged(this);
        Player.mainPlayer.BindWarriorCaptainAvatarChanged(this);
    }

    /// <summary>
    /// Level 1 gets a fixed point. Other levels get a random point, and SpawnWarrior may still
    /// ignore it in favour of the last known warrior position.
    /// </summary>
    private Vector3 GetStartPos()
    {
        if (Player.mainPlayer.level == 1)
        {
            return new Vector3(64f, 0.14f, 60.52f);
        }

        // 排除不能降生的碰撞体
        UnityEngine.Random.seed = (int)Time.realtimeSinceStartup;
        // Integer Range returns 550..749, so x and z fall in 55.0..74.9 in steps of 0.1. The seed
        // is the whole number of seconds since startup.
        float x = UnityEngine.Random.Range(550, 750) / 10.0f;
        float z = UnityEngine.Random.Range(550, 750) / 10.0f;
        // A point inside the square between 61 and 66 on both axes is pushed out by moving z to
        // the edge. For example, (63.2, 62.5) becomes (63.2, 66.0).
        if (x > 61.0f && x < 66.0f && z > 61.0f && z < 66.0f)
        {
            z = 66.0f;
        }

        return new Vector3(x, 20.0f, z);
    }

    /// <summary>
    /// Polls every frame until both panels exist, then deactivates them. Showing them again is left
    /// to other code.
    /// </summary>
    IEnumerator HideCityUI()
    {
        while (UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Main, "MainPanel") == null
            || UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Toolbar, "ToolbarPanel") == null)
        {
            yield return null;
        }
        UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Main, "MainPanel").SetActive(false);
        UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Toolbar, "ToolbarPanel").SetActive(false);
    }

    /// <summary>
    /// Gives the main player about 30 seconds of frame time. On timeout it shows the error box and
    /// leaves IsReady false, which ends Start.
    /// </summary>
    IEnumerator Ready4Logic()
    {
        float timeout = 30f;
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
        UIUtility.ShowPanel((int)MainUIRoot.UILayer.Main, "MainPanel");
        UIUtility.ShowPanel("ToolbarPanel");

        ChatPanel.Show();

        StartCoroutine(ShowAutoPopupPanel());
    }

    /// <summary>
    /// Loads player's captain card asynchronously. In the callback, a warrior owned by the main
    /// player replaces mainWarrior and gets a CityWarriorController. Every loaded warrior gets its
    /// mount, HUD panel and weapon soul.
    /// </summary>
    private void SpawnWarrior(Player player, bool mountImmediately = false)
    {
        WarriorCard card = player.captainWarriorCard;
        if (card == null)
        {
            Debug.LogError("Cant find captain warrior.");
            return;
        }
        // A respawn reuses CityWarriorController's last recorded position when it is nonzero,
        // except on level 1, so a captain change keeps the hero where he stood.
        Vector3 position = CityWarriorController.warriorPosition.sqrMagnitude != 0f && Player.mainPlayer.level != 1 ? CityWarriorController.warriorPosition : spawner.position;

        WarriorLoader.LoadWarriorAsync(card, position, spawner.rotation, (warr)  =>
        {
            if (warr == null)
            {
                return;
            }

            // Unity's overloaded null check is true once this script is destroyed. A warrior that
            // finishes loading after that is removed.
            if((this == null) == true)
            {
                GameObject.Destroy(warr.gameObject);

                return;
            }

            PlayerBase warriorOwner = warr.warriorCard == null ? null : warr.warriorCard.player;
            if (warriorOwner == null)
                return;


            if (warriorOwner.isMainPlayer)
            {
                // The old warrior is unmounted, its mount dismissed and its weapon soul removed
                // before it is destroyed.
                if (mainWarrior != null)
                {
                    mainWarrior.Unmount();
                    mainWarrior.DismissMount();
                    mainWarrior.UnequipWeaponSoul();
                    GameObject.Destroy(mainWarrior.gameObject);
                }
                mainWarrior = warr;

                // The controller takes zPosition and the camera read in Start. The controller
                // starts following the warrior and sets the flag ShowAutoPopupPanel waits on.
                CityWarriorController controller = mainWarrior.gameObject.AddComponent<CityWarriorController>();
                controller.zPosition = zPosition;
                controller.gameCamera = cityCamera;
                mainWarrior.EquipWeaponSoul();

                StartCoroutine(PlayerWalkManager.Instance().CheckAllWarriorEx());
                if (Player.mainPlayer.level == 1)
                {
                    SpellFilter spellFilter = mainWarrior.spellFilter;
                    if (spellFilter != null && spellFilter.prologueSpell != null)
                    {
                        spellFilter.prologueSpell.Cast();
                    }
                }
            }

            // Uses card from the outer scope. Only a captain whose player owns a mount card gets a
            // mount, placed at once or recalled.
            if (card.isCaptain && card.player != null && card.player.mountCard != null)
            {
                if (mountImmediately)
                {
                    warr.MountImmediately();
                }
                else
                {
                    warr.RecallMount();
                }
            }

            HudTarget target = warr.hudTarget;
            if (target != null)
            {
                target.CreateHudPanel("playerinfo_hud", (int)MainUIRoot.UILayer.Toolbar);
            }

            warr.EquipWeaponSoul();

            if (warriorOwner.isMainPlayer)
            {
                PlayerWalkManager.Instance().OnWarriorLoad(warr, card);
            }
        });
    }

    /// <summary>
    /// Both change handlers respawn with mountImmediately true, and the load callback replaces the
    /// current main warrior.
    /// </summary>
    public void OnWarriorCaptainChanged(Player playerWhich)
    {
        SpawnWarrior(playerWhich, true);
    }

    private void OnWarriorCaptainAvatarChanged(Player playerWhich)
    {
        SpawnWarrior(playerWhich, true);
    }

    /// <summary>
    /// Waits until the city controller exists and its camera has first reached the warrior, then
    /// shows the automatic popups and calls Lua's OnSceneLoaded with Scene.entry.
    /// </summary>
    IEnumerator ShowAutoPopupPanel()
    {
        while (CityWarriorController.instance == null || !CityWarriorController.instance.firstCameraLookAt)
        {
            yield return null;
        }
        Scene.ShowAutoPopupPanel();
        LuaSystem.Instance().CacheCall("OnSceneLoaded", Scene.entry);
    }

    public Warrior GetMainWarrior()
    {
        return mainWarrior;
    }

    /// <summary>
    /// Outside the city this is true at once. In the city it needs the three panels and a running
    /// instance.
    /// </summary>
    public static bool IsCityReady()
    {
        if (Scene.IsInCity())
        {
            return
                UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Main, "MainPanel") != null &&
                UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Toolbar, "ToolbarPanel") != null &&
                UIUtility.GetPanelGameObject((int)MainUIRoot.UILayer.Toolbar, "ChatPanel") != null &&
                Instance != null;
        }
        else
        {
            return true;
        }
    }

    protected override void Update()
    {
        // In the REP state the base per-frame logic is skipped entirely.
        if (LevelCityMgr.inwhere == LEVEL_CITY.REP)
            return;
        base.Update();
    }
}
