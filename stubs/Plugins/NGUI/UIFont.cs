// Stand-in for NGUI's bitmap font and sprite atlas: placeholders, nothing is drawn.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
}
