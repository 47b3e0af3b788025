/*
 * Holds player settings in static fields and writes each change to PlayerPrefs immediately. Init
 * restores the saved values, or defaults when none are saved, with quality falling back to a tier
 * chosen by system memory. It applies them through the same setters, which also push values to
 * SoundManager, NGUITools, the quality settings and the main camera. Audio mute is a separate
 * flag: volumes are always stored but applied only while it is off, and MuteAudioTemp silences
 * sound without touching that flag.
 */
using UnityEngine;
using System.Collections.Generic;
#region Global.GameSetting
public static class GameSetting
{
    public static int Quality = (int)QualityLevel.Normal;
	public static int AntiAliasing = 2;
    public static int CameraEffect = 1;
    public static int AudioMute = 0;
    public static float MusicVolume = 1.0f;
    public static float SoundVolume = 1.0f;
    public static bool ShowFps = false;

    public static Dictionary<string,bool> PushOnOff = new Dictionary<string,bool>();

    public static string LastGameServer = string.Empty;
    public static int DisplayCount = 3;
    public static void Init()
    {
        // Both branches set 30 frames per second.
        if (PlatformUtils.IsMobilePlatform) //手机平台
            Application.targetFrameRate = 30;
        else
            Application.targetFrameRate = 30;

        if (PlayerPrefs.HasKey("QualityLevel"))
        {
            int quality = PlayerPrefs.GetInt("QualityLevel");
            SetQuality(quality);
        }
        else
        {
            // With no saved level, memory decides: up to 900 MB (1024 - 124) is Poor, up to 1024
            // Low, up to 2048 Normal, and above that High.
            if (SystemInfo.systemMemorySize <= 1024 - 124)
            {
                SetQuality((int)QualityLevel.Poor);
            }
            else if (SystemInfo.systemMemorySize <= 1024)
            {
                SetQuality((int)QualityLevel.Low);
            }
            else if (SystemInfo.systemMemorySize <= 2048)
            {
                SetQuality((int)QualityLevel.Normal);
            }
            else
            {
                SetQuality((int)QualityLevel.High);
            }
        }

        // The key is spelled "CameraEffec" in both the read and the write, so renaming one side
        // alone would lose saved values.
        if (PlayerPrefs.HasKey("CameraEffec"))
        {
            int cameraEffect = PlayerPrefs.GetInt("CameraEffec");
            SetCameraEffect(cameraEffect);
        }
        else
        {
            SetCameraEffect(CameraEffect);
        }

        // Volumes are applied before AudioMute is read, while the static flag still holds its
        // current value, 0 by default; SetAudioMute afterwards zeroes the output if the saved flag
        // says muted.
        if (PlayerPrefs.HasKey("MusicVolume"))
        {
            float musicVolume = PlayerPrefs.GetFloat("MusicVolume");
            SetMusicVolume(musicVolume);
        }
        else
        {
            SetMusicVolume(MusicVolume);
        }

        if (PlayerPrefs.HasKey("SoundVolume"))
        {
            float soundVolume = PlayerPrefs.GetFloat("SoundVolume");
            SetSoundVolume(soundVolume);
        }
        else
        {
            SetSoundVolume(SoundVolume);
        }

        if (PlayerPrefs.HasKey("AudioMute"))
        {
            int audioMute = PlayerPrefs.GetInt("AudioMute");
            SetAudioMute(audioMute > 0);
        }
        else
        {
            SetAudioMute(AudioMute > 0);
        }

        if (PlayerPrefs.HasKey("LastGameServer"))
        {
            LastGameServer = PlayerPrefs.GetString("LastGameServer");
            // The saved server is handed to GameConfig as the current server.
            GameConfig.SetCurrentServer(LastGameServer);
        }

        if (PlayerPrefs.HasKey("DisplayCount"))
        {
            DisplayCount = PlayerPrefs.GetInt("DisplayCount");
        }
        GMCommand.Init();
    }

    public static void SetQuality(int quality)
    {
        // 最大玩家数量由画面质量设置决定
        if (quality <= (int)QualityLevel.Normal)
        {
            // Normal and every lower level allow 8 walking players, High 25, and any level above
            // High 50.
            PlayerWalkManager.maxPlayerNum = 8;
        }
        else if (quality == (int)QualityLevel.High)
        {
            PlayerWalkManager.maxPlayerNum = 25;
        }
        else
        {
            PlayerWalkManager.maxPlayerNum = 50;
        }

        // Passing true also applies the expensive changes, such as anti-aliasing, in Unity's
        // SetQualityLevel.
        QualitySettings.SetQualityLevel(quality,true);
        Quality = quality;

        if (Camera.main != null)
        {
            // Camera scripts react through OnQualityChanged; with no main camera or no receiver,
            // nothing happens.
            Camera.main.gameObject.SendMessage("OnQualityChanged", SendMessageOptions.DontRequireReceiver);
        }

        // Every setter saves right away, so Init writes back the values it has just loaded.
        PlayerPrefs.SetInt("QualityLevel", quality);
        PlayerPrefs.Save();
    }

    public static void SetAntiAliasing(int antiAliasing)
    {
    }

    public static void SetCameraEffect(int cameraEffect)
    {
        GameSetting.CameraEffect = cameraEffect;

        if (Camera.main != null)
        {
            Camera.main.gameObject.SendMessage("OnCameraEffectChanged", SendMessageOptions.DontRequireReceiver);
        }
        PlayerPrefs.SetInt("CameraEffec", cameraEffect);
        PlayerPrefs.Save();
    }

    public static void SetMusicVolume(float volume)
    {
        GameSetting.MusicVolume = volume;

        // While muted the value is only stored; SetAudioMute(false) applies it later.
        if (AudioMute <= 0)
        {
            SoundManager.MusicVolume = GameSetting.MusicVolume;
        }

        PlayerPrefs.SetFloat("MusicVolume", GameSetting.MusicVolume);
        PlayerPrefs.Save();
    }

    public static void SetSoundVolume(float volume)
    {
        GameSetting.SoundVolume = volume;

        if (AudioMute <= 0)
        {
            SoundManager.SoundVolume = GameSetting.SoundVolume;
            // NGUI's sound volume follows the sound setting, not the music setting.
            NGUITools.soundVolume = volume;
        }
        PlayerPrefs.SetFloat("SoundVolume", GameSetting.SoundVolume);
        PlayerPrefs.Save();
    }

    public static void SetAudioMute(bool isMute)
    {
        GameSetting.AudioMute = isMute ? 1 : 0;
        if (isMute)
        {
            SoundManager.SoundVolume = 0.0f;
            SoundManager.MusicVolume = 0.0f;
            NGUITools.soundVolume = 0.0f;
        }
        else
        {
            SoundManager.MusicVolume = MusicVolume;
            SoundManager.SoundVolume = SoundVolume;
            NGUITools.soundVolume = SoundVolume;
        }

        PlayerPrefs.SetInt("AudioMute", GameSetting.AudioMute);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Changes neither AudioMute nor PlayerPrefs; unmuting restores the stored volumes only when
    /// the persistent mute is off, so a user mute stays silent.
    /// </summary>
    public static void MuteAudioTemp(bool isMute)
    {
        if (isMute)
        {
            SoundManager.SoundVolume = 0.0f;
            SoundManager.MusicVolume = 0.0f;
            NGUITools.soundVolume = 0.0f;
        }
        else if(AudioMute == 0)
        {
            SoundManager.MusicVolume = MusicVolume;
            SoundManager.SoundVolume = SoundVolume;
            NGUITools.soundVolume = SoundVolume;
        }
    }


    /// <summary>
    /// Only stored and saved; unlike Init, this does not call GameConfig.SetCurrentServer.
    /// </summary>
    public static void SetLastServer(string lastServer)
    {
        GameSetting.LastGameServer = lastServer;
        PlayerPrefs.SetString("LastGameServer", lastServer);
        PlayerPrefs.Save();
    }
}
#endregion
