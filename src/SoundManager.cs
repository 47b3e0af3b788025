using UnityEngine;

/// <summary>
/// Music and sound volumes. The manager's object carries the music player (an AudioSource); the
/// music volume applies to it at once.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static AudioSource musicPlayer;

    private static float musicVolume = 1f;

    public static float MusicVolume
    {
        get { return musicVolume; }
        set
        {
            musicVolume = value;
            if (musicPlayer != null)
            {
                musicPlayer.volume = value;
            }
        }
    }

    /// <summary>
    /// Volume of the sound effects played from now on.
    /// </summary>
    public static float SoundVolume { get; set; } = 1f;

    /// <summary>
    /// The sound ids played, latest last.
    /// </summary>
    public static System.Collections.Generic.List<int> playedSounds = new System.Collections.Generic.List<int>();

    /// <summary>
    /// Plays sound id without a place in the world.
    /// </summary>
    public static void Play2DSound(int id)
    {
        if (SoundVolume > 0f)
        {
            playedSounds.Add(id);
        }
    }

    void Awake()
    {
        musicPlayer = GetComponent<AudioSource>();
        if (musicPlayer == null)
        {
            musicPlayer = gameObject.AddComponent<AudioSource>();
        }
        musicPlayer.loop = true;
        musicPlayer.volume = musicVolume;
    }
}
