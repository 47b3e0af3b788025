/*
 * Holds the current scene's state and loads scenes. LoadScene refuses to start while isLoading is
 * set, tears down the current scene, and copies the scene template into the static fields. It then
 * opens the loading screen, whose callback loads the scene asset, then an optional logic asset,
 * and finally runs OnSceneLoaded, which clears isLoading and closes the screen. The Is* queries
 * classify the current entry, popup panels queue until ShowAutoPopupPanel, and SDK logout waits
 * out any load before returning to the login scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameUtility;
using LuaInterface;

public static class Scene
{
    public static int entry;
    public static string assetName;
    public static string title;
    public static string description;
	public static string loadingpic;
	public static bool isLoading;

    public static int LOGIN_ID = 100001;
    public static int REGIST_ID = 200001;
    public static int CITY_ID = 400001;
    public static int WBOSS_ID = 700002;
    public static int TEST_ID = 410004; //训练场场景
    public static int WBATTLE_ID = 700007; //公会战准备场景
    public static int WBATTLE_RES_ID = 7000071;
	public static int TDBATTLE_ID = 700008;	// 塔防战斗场景
    public static int WB3V3_ID = 700009; // 3v3匹配场景
	public static int EXPEDITION_ID = 510006; //海上征伐场景

	public static bool isInCityWar = false;

    /// <summary>
    /// Overload for Lua. The LuaFunction is called once and then disposed, or disposed at once when
    /// the load is refused, so it must not be reused by the caller.
    /// </summary>
    public static void LoadScene(int sceneId, LuaFunction onLoaded)
    {
        // A refused call leaves isLoading as it was: either it was already set, or it stays false
        // because the template was missing. In both cases the wrapped delegate never runs, so the
        // function is disposed here.
        bool wasLoading = isLoading;
        LoadScene(sceneId, delegate
        {
            if (onLoaded != null)
            {
                onLoaded.Call();
                onLoaded.Dispose();
            }
        });
        if ((wasLoading || !isLoading) && onLoaded != null)
            onLoaded.Dispose();
    }

    public static void LoadScene(int sceneId, Action onLoaded = null)
    {
        if (isLoading)
        {
            Debug.LogWarning("Can't load scene " + sceneId + " when another is loading.");
            return;
        }

        SceneTemplate sceneTemplate = TemplateDict<int, SceneTemplate>.GetTemplate(sceneId);
        if (sceneTemplate == null)
        {
            Debug.LogWarning("Can't load scene : " + sceneId);
            return;
        }

		// Creature loaders are removed at once, before the broadcast below and before the new
		// scene loads.
		CreatureLoader[] cls = MonoBehaviour.FindObjectsOfType<CreatureLoader>();
		foreach(CreatureLoader cl in cls)
        {
			MonoBehaviour.DestroyImmediate(cl);
		}

		
		foreach(GameObject go in MonoBehaviour.FindObjectsOfType<GameObject>())
		{
            // Every live object may react to OnUnloadLevel; objects without that method are
            // skipped without error.
            go.SendMessage("OnUnloadLevel", SendMessageOptions.DontRequireReceiver);
        }

        entry = sceneId;
        assetName = sceneTemplate.assetName;
        title = sceneTemplate.title;
        description = sceneTemplate.description;
		loadingpic = sceneTemplate.loadingpicname;

        KofJoystickEvent.OnWarriorLoaded(null);
        if (LevelLoader.Instance.CurLevel != null && LevelLoader.Instance.CurLevel.IsPaused)
        {
            LevelLoader.Instance.CurLevel.Resume();
        }
        EffectCreator.Clear();
        if (HudFloatingText.Instance != null)
            HudFloatingText.Instance.Clear();
        Loading.Instance.Begin(delegate()
        {
            UIUtility.Reset();
            AssetBundleLoader.ClearCachedBundles();

            // Loads the scene asset named by the template; the second delegate forwards each
            // step's progress to the loading screen.
            GameAsset.LoadScene(assetName, delegate(UnityEngine.Object asset)
            {
                // With a gameLogicPath, OnSceneLoaded runs only after that asset loads. On failure
                // the error is logged and the scene ends its load without its logic.
                if (!string.IsNullOrEmpty(sceneTemplate.gameLogicPath))
                {
                    AssetLoader.Load(sceneTemplate.gameLogicPath, delegate(UnityEngine.Object LogicAsset)
                    {
                        if(LogicAsset == null )
                        {
                            Debug.LogError(sceneTemplate.gameLogicPath + "load logic assets is failed");
                            OnSceneLoaded(onLoaded);
                        }
                        else
                        {
                            MonoBehaviour.Instantiate(LogicAsset);
                            OnSceneLoaded(onLoaded);   
                        }
                    });
                }
                else
                {
                    OnSceneLoaded(onLoaded);                    
                }

            }, delegate(int step, float p)
            {
                Loading.Instance.SetProgress(step, p);
            });
        });

        if (sceneId != LOGIN_ID && sceneId != REGIST_ID)
        {
            // Login and registration scenes get no loading text from Lua.
            Loading.Instance.SetInfo((string)LuaSystem.Instance().CacheCall("GLGetLoadingInfo")[0]);
        }

		// Set after Begin, so the refusal check at the top and the Lua overload's test both see it
		// as soon as this call returns.
		isLoading = true;
    }

    /// <summary>
    /// Runs once the scene and its optional logic asset are in place. The caller's onLoaded runs
    /// before isLoading is cleared, so a LoadScene made from inside it is refused.
    /// </summary>
    private static void OnSceneLoaded(Action onLoaded = null)
    {
        UIUtility.ClearEffect();

        if (entry == CITY_ID)
        {
            LevelCityMgr.inwhere = LEVEL_CITY.CITY;
            PlayerWalkManager.Instance().SetHudVisible(true);
        }

        GameSpeedMgr.ClearSpeed();
        if (onLoaded != null)
            onLoaded();
        if (entry != LOGIN_ID && entry != REGIST_ID)
        {
            PlayerWalkManager.Instance().OnSceneChanged();
            LuaSystem.Instance().CacheCall("OnEnterScene", entry);
        }

        //stop battle music clip
        if (SoundManager.musicPlayer != null)
        {
            SoundManager.musicPlayer.clip = null;
        }

        // Lua garbage, unused Unity assets and managed memory are collected after the Lua scene
        // hooks have run.
        LuaSystem.Instance().CacheCall("LuaGC");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        // The panel stack survives only a move into the city scene.
        if (entry != CITY_ID)
        {
            PanelStack.Clear();
        }
        else
        {
            KofJoystickEvent.IsEnableControl = true;
        }
		
		isLoading = false;
        // sceneNode is looked up by the name "scene" in every scene that counts as battle.
        if (IsInBattle())
        {
            GameMode.sceneNode = GameObject.Find("scene");
        }

        if (entry == TDBATTLE_ID)
        {
            GameObject td_hid = GameObject.Find("td_hid");
            if (td_hid != null)
            {
                td_hid.SetActive(false);
            }
        }

        Loading.Instance.End();
    }

    public static bool IsInCity()
    {
        return entry == CITY_ID;
    }

    public static bool IsInWorldBoss()
    {
        return entry == WBOSS_ID;
    }

    public static bool IsInBattle()
    {
        // Every entry other than city, login and registration counts, the training and guild-war
        // preparation scenes included.
        return (entry != CITY_ID && entry != LOGIN_ID && entry != REGIST_ID);
    }

    public static bool IsPetBattleMode()
    {
        // In the world boss scene, pets count only while the current boss fight is running.
        return (FightMgr.canUseBattlePet && IsInBattle()
			&& (entry != WBOSS_ID || (LevelWorldBoss.current != null && LevelWorldBoss.current.isFighting))
		);
    }

    public static bool IsHideWingScene()
    {
        // Returns true for every battle scene except the two guild-war ones, and for the world
        // boss only while it is fighting.
        if (entry == CITY_ID || entry == LOGIN_ID || entry == REGIST_ID)
        {
            return false;
        }

        if (entry == WBOSS_ID)
        {
            if(LevelWorldBoss.current == null)
            {
                return false;
            }
            return LevelWorldBoss.current.isFighting;
        }

        if (entry == WBATTLE_ID)
        {
            return false;
        }

        if (entry == WBATTLE_RES_ID)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ordered pairs of panel name and screen handle, shown later by ShowAutoPopupPanel.
    /// </summary>
    private static List<KeyValuePair<string, int>> autoPopupPanels = new List<KeyValuePair<string, int>>();
    public static void PushAutoPopupPanel(string panelName, int screenHandle = 3)
    {
        KeyValuePair<string, int> pair = new KeyValuePair<string,int>(panelName, screenHandle);
        // An equal pair is moved to the end instead of duplicated; the same name with another
        // handle is a separate entry.
        if (autoPopupPanels.Contains(pair))
            autoPopupPanels.Remove(pair);

        autoPopupPanels.Add(pair);
    }

    public static void ShowAutoPopupPanel()
    {
        foreach (KeyValuePair<string, int> pair in autoPopupPanels)
        {
            // Panels are shown in push order, and the list is emptied afterwards.
            UIUtility.ShowPanel(pair.Value, pair.Key);
        }
        autoPopupPanels.Clear();
    }

    public static void ClearAutoPopupPanels()
    {
        autoPopupPanels.Clear();
    }

    /// <summary>
    /// Holds the six-second limit for the logout wait below.
    /// </summary>
    private static CTimer maxTime = new CTimer();
    public static void OnSDKLogOut()
    {
        LoginPanel.ClearToken();
		PlatformUtils.ClearAcountName();

        // While the launch scene object exists, only the stored login data is cleared: the network
        // stays open and no scene change starts.
        GameLaunch launchScene = GameObject.FindObjectOfType<GameLaunch>();
        if (launchScene != null)
            return;

        NetManager.Instance().Close();
        if (GameProcedure.Instance())
        {
            // The wait needs a MonoBehaviour to run on; without a GameProcedure instance nothing
            // further happens.
            GameProcedure.Instance().StartCoroutine(OnSDKLogOutWait());
        }
    }

    private static IEnumerator OnSDKLogOutWait()
    {
        maxTime.StartUp(6.0f);
        // Waits frame by frame, for at most six seconds, while a scene or the loading panel is
        // busy, since LoadScene refuses to start during a load.
        while (!maxTime.IsTimeOut() && (Scene.isLoading || LoadingPanel.isLoading))
            yield return null;

        WebRequest.Clear();
		LuaSystem.Instance().CacheCall("OnLogout");

		if(Scene.entry != Scene.LOGIN_ID)
			Scene.LoadScene(Scene.LOGIN_ID);
    }
}
