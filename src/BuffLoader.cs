using System.Collections;
using UnityEngine;

/// <summary>
/// Puts a level's buff pickups (HpBuffTrap, ModPropBuffTrap prefabs) at its points and puts a new
/// one in respawnTime seconds after one is eaten. Instance is set while a level has one.
/// </summary>
public class BuffLoader : MonoBehaviour
{
    public static BuffLoader Instance { get; private set; }

    public GameObject[] buffPrefabs;
    public Transform[] points;
    public float respawnTime = 10f;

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

    void Start()
    {
        if (points == null)
        {
            return;
        }
        foreach (Transform point in points)
        {
            Spawn(point);
        }
    }

    /// <summary>
    /// A pickup was eaten: another one comes after respawnTime.
    /// </summary>
    public void OnEatBuff()
    {
        StartCoroutine(Respawn());
    }

    private IEnumerator Respawn()
    {
        yield return new WaitForSeconds(respawnTime);
        if (points != null && points.Length > 0)
        {
            Spawn(points[Random.Range(0, points.Length)]);
        }
    }

    private void Spawn(Transform point)
    {
        if (point == null || buffPrefabs == null || buffPrefabs.Length == 0)
        {
            return;
        }
        GameObject prefab = buffPrefabs[Random.Range(0, buffPrefabs.Length)];
        if (prefab != null)
        {
            Instantiate(prefab, point.position, point.rotation);
        }
    }
}
