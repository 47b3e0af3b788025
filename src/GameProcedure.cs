using UnityEngine;

/// <summary>
/// The system object's driver: it starts the asset loaders and pumps their queue every frame, and
/// hosts coroutines that must outlive scenes.
/// </summary>
public class GameProcedure : MonoBehaviour
{
    private static GameProcedure instance;

    public static GameProcedure Instance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        GameAsset.Init();
    }

    void Start()
    {
        GameSetting.Init();
    }

    void Update()
    {
        GameAsset.Update();
    }
}
