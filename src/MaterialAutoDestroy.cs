using UnityEngine;

/// <summary>
/// Owns a material made for its object and destroys it with the object.
/// </summary>
public class MaterialAutoDestroy : MonoBehaviour
{
    public Material material;

    void OnDestroy()
    {
        if (material != null)
        {
            Destroy(material);
        }
    }
}
