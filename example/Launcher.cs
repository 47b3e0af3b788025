// The host's part, shared by the start and the tests: the first scene, the login scene's logic and the role scene's objects.
using System;
using System.IO;
using UnityEngine;

public static class Launcher
{
    /// <summary>Points the game's config URL and every named host at the servers' stand-in on this machine.</summary>
    public static void PointAt(string baseUrl)
    {
        Environment.SetEnvironmentVariable("GAME_CONFIG_URL", baseUrl + "/config");
        Environment.SetEnvironmentVariable("GAME_HOST_REDIRECT", baseUrl);
    }

    /// <summary>The first scene: GameLaunch with its prefabs and texts from the launch bundle.</summary>
    public static GameLaunch StartGame()
    {
        Application.levels.Clear();
        Application.levels.AddRange(new[] { "Launch", "Login" });
        EngineLoop.SceneLoading -= OnSceneLoading;
        EngineLoop.SceneLoading += OnSceneLoading;
        AssetBundle bundle = AssetBundle.CreateFromFile(Path.Combine(Application.dataPath, "Launch", "launch.unity3d"));
        var go = new GameObject("GameLaunch");
        go.SetActive(false);
        GameLaunch launch = go.AddComponent<GameLaunch>();
        launch.ConfigPrefab = (GameObject)bundle.Load("ConfigPrefab");
        launch.SystemPrefab = (GameObject)bundle.Load("SystemPrefab");
        launch.UIRootPrefab = (GameObject)bundle.Load("UIRootPrefab");
        launch.SharedData = "SharedData";
        launch.DataSets = new[] { "DataSets" };
        launch.txtErrorMessage = (TextAsset)bundle.Load("ErrorMessage");
        launch.txtMessage = (TextAsset)bundle.Load("Message");
        go.SetActive(true);
        return launch;
    }

    /// <summary>A scene's objects: the login scene's logic (once the scene is in, it opens the login panel), the role scene's.</summary>
    static void OnSceneLoading(string level)
    {
        if (level == "Login")
            new GameObject("LoginScene").AddComponent<LoginSceneLogic>();
        else if (level == "Register")
            PlaceRoleScene();
    }

    /// <summary>The role scene: the carousel of heroes a swipe turns, and the hero shown in its scene box.</summary>
    static void PlaceRoleScene()
    {
        var carousel = new GameObject("RoleCarousel");
        carousel.SetActive(false);
        TweenRotation tween = carousel.AddComponent<TweenRotation>();
        tween.enabled = false;
        carousel.AddComponent<RoleCreate>().tweener = tween;
        carousel.SetActive(true);
        var show = new GameObject("CreateWarrior");
        show.SetActive(false);
        show.AddComponent<ShowCreateWarrior>().uisceneBox = new GameObject("SceneBox", typeof(UISceneBox));
        show.SetActive(true);
    }

    public static bool IsLoginPanelOpen()
    {
        LoginPanel panel = UnityEngine.Object.FindObjectOfType<LoginPanel>();
        return panel != null && panel.gameObject.activeInHierarchy;
    }
}

public class LoginSceneLogic : MonoBehaviour
{
    void Update()
    {
        if (Scene.isLoading)
            return;
        UIUtility.ShowPanel("LoginPanel");
        Destroy(this);
    }
}
