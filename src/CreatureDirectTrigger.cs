using UnityEngine;

/// <summary>
/// The point the hero on auto heads for when nothing is left to fight.
/// </summary>
public class CreatureDirectTrigger : MonoBehaviour
{
    public static CreatureDirectTrigger Instance { get; private set; }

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
