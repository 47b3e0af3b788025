using UnityEngine;

/// <summary>
/// Holds the floating texts (damage, heal) as its children.
/// </summary>
public class HudFloatingText : MonoBehaviour
{
    public static HudFloatingText Instance { get; private set; }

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

    /// <summary>
    /// Removes every floating text.
    /// </summary>
    public void Clear()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
    }
}
