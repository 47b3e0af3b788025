using UnityEngine;

/// <summary>
/// A creature spawn point in a scene. Scene loading removes the spawn points of the scene it leaves.
/// </summary>
public class CreatureLoader : MonoBehaviour
{
}
