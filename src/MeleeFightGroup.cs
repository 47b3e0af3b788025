using UnityEngine;

/// <summary>
/// Two ships locked in a melee: source closed in on dest. The group fights it out in place of the
/// ships' AIs.
/// </summary>
public class MeleeFightGroup : MonoBehaviour
{
    public Ship dest;
    public Ship source;
}
