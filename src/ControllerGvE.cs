using UnityEngine;

/// <summary>
/// Runs the GvE (guild against monsters) scene; Instance is set while such a scene is loaded.
/// </summary>
public class ControllerGvE : MonoBehaviour
{
    public static ControllerGvE Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
