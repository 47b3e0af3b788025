using UnityEngine;

/// <summary>
/// Runs the world battle (camp PK) scene; Instance is set while such a scene is loaded.
/// </summary>
public class ControllerPKBattle : MonoBehaviour
{
    public static ControllerPKBattle Instance { get; private set; }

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
