/*
 * Checks scene loading, stored settings and text lookup against the launched host: loads are
 * watched through Scene's static flags and the LoadingPanel, settings through PlayerPrefs and the
 * systems they drive, and strings through GameLocalization.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneAndSettingsTests
{
    [Fact]
    public void LoadSceneShowsTheLoadingScreenAndTellsLua()
    {
        Host.Launched();
        bool loaded = false, loadingShown = false;
        Scene.LoadScene(Scene.TEST_ID, () => loaded = true);
        Assert.True(Scene.isLoading);
        // A second request while loading is dropped.
        Scene.LoadScene(Scene.CITY_ID);
        // loadingShown latches whether the loading screen was up on any polled frame, since it is
        // gone by the time the load finishes.
        Assert.True(EngineLoop.RunUntil(() => { loadingShown |= LoadingPanel.isLoading; return loaded && !LoadingPanel.isLoading; }, 10f));
        Assert.True(loadingShown);
        Assert.Equal("Training", Application.loadedLevelName);
        Assert.Equal(Scene.TEST_ID, Scene.entry);
        Assert.False(Scene.isLoading);
        // Convert compares the Lua number whatever boxed numeric type it comes back as.
        Assert.Equal(410004.0, System.Convert.ToDouble(LuaSystem.Instance().RunScript("return CurSceneEntry")[0]));
        Assert.True(Scene.IsInBattle());
    }

    [Fact]
    public void ASceneWhoseLogicFailsToLoadStillEndsItsLoad()
    {
        Host.Launched();
        string logic = System.IO.Path.Combine(GameAssetConfig.assetBundleRoot, "citylogic.unity3d");
        // Renaming the city logic bundle makes its load fail; finally puts it back even when an
        // assertion throws, so later tests still find it.
        System.IO.File.Move(logic, logic + "~");
        try
        {
            Scene.LoadScene(Scene.CITY_ID);
            Assert.True(EngineLoop.RunUntil(() => !Scene.isLoading && !LoadingPanel.isLoading, 10f));
            // The way back, as a logout takes it, is open.
            Scene.LoadScene(Scene.LOGIN_ID);
            Assert.True(EngineLoop.RunUntil(() => Scene.entry == Scene.LOGIN_ID && !Scene.isLoading && Launcher.IsLoginPanelOpen(), 10f));
        }
        finally
        {
            System.IO.File.Move(logic + "~", logic);
        }
    }

    [Fact]
    public void SettingsAreStoredAppliedAndReadBackAtTheNextStart()
    {
        // High quality sets the walk manager's player cap to 25. Mute drops the music volume to 0
        // while the stored 0.25 stays, and unmute brings it back.
        GameSetting.SetQuality((int)QualityLevel.High);
        GameSetting.SetMusicVolume(0.25f);
        GameSetting.SetAudioMute(true);
        Assert.Equal(25, PlayerWalkManager.maxPlayerNum);
        Assert.Equal(0f, SoundManager.MusicVolume);
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolume"));
        GameSetting.SetAudioMute(false);
        Assert.Equal(0.25f, SoundManager.MusicVolume);

        // A new start: the defaults come back, then Init reads the saved values.
        GameSetting.MusicVolume = 1f;
        PlayerWalkManager.maxPlayerNum = 8;
        GameSetting.Init();
        Assert.Equal(0.25f, GameSetting.MusicVolume);
        Assert.Equal(25, PlayerWalkManager.maxPlayerNum);
        Assert.Equal((int)QualityLevel.High, GameSetting.Quality);
    }

    [Fact]
    public void LocalizationGivesTextKeysAndErrors()
    {
        Host.LoadDataSets();
        // A missing key comes back as the key itself, a format argument fills its placeholder, and
        // a multi-line value keeps its line break.
        Assert.Equal("OK", GameLocalization.GetValue("ui_ok"));
        Assert.Equal("no_such_key", GameLocalization.GetValue("no_such_key"));
        Assert.Equal("Server error", GameLocalization.GetErrorString(4));
        Assert.Equal("The server opens at 10:00", GameLocalization.GetValue("ui_server_status_open_time", "10:00"));
        Assert.Equal("one\ntwo", GameLocalization.GetValue("ui_multi_line"));
    }
}
