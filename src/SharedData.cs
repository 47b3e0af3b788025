/*
 * Keeps references to fonts, atlases, textures, shaders, skins and other objects on an object that
 * persists across scenes. The instance that woke most recently is exposed through instance, which
 * is cleared whenever any instance is destroyed.
 */
using UnityEngine;

public class SharedData : UnityEngine.MonoBehaviour
{
    public static SharedData instance { get; private set; }

    public GameObject[] Fonts;
    public GameObject[] Altases;
    public Texture[] Textures;
    public Shader[] Shaders;
    public GUISkin[] Skins;
    public GameObject[] Others;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public GUISkin FindSkin(string name)
    {
        // Linear search: the first asset whose name matches wins, and null means there was no
        // match.
        foreach (GUISkin s in Skins)
        {
            if (s.name == name)
            {
                return s;
            }
        }

        return null;
    }

    public Shader FindShader(string name)
    {
        foreach (Shader s in Shaders)
        {
            if (s.name == name)
            {
                return s;
            }
        }

        return null;
    }
}
