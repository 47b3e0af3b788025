using UnityEngine;

/// <summary>
/// A group's place in a level: where its members stand.
/// </summary>
public class GroupPoint : MonoBehaviour
{
    public Transform[] points;
}
