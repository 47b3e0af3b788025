/*
 * Spawns trajectoryNum missile objects along the line from this object toward a target found by
 * name, and removes them when this creature or the target dies, or the target object disappears.
 * Start looks up the missile template, finds the target, fixes both end points once, and requests
 * the asset trajectoryNum times; each load callback places one clone. Update only watches for the
 * end conditions, and OnDestroy destroys every spawned clone.
 */
using System.Collections.Generic;
using UnityEngine;
public class TrajectoryAI : MonoBehaviour
{
    // prefab - to spawned object name.
    // trajectory number - integer -- Num of clones in scene.
    public string missileName = string.Empty; // prefab name. decides fly-speed and missile-appearance.
    public string targetName = string.Empty; // target's name - decides where it is heading for.
    public Vector3 orignOffset = Vector3.zero; //spawn beginning position
    public Vector3 targetOffset = Vector3.zero; //spawn ending position
    private List<GameObject> missileGo;

    Vector3 targetPos;
    Vector3 orignPos;
    GameObject target;
    Creature csSelf;
    Creature csTarget;

    public int trajectoryNum = 5;

    public float lineoffset = 0.2f;

    void Start()
    {
        csSelf = gameObject.GetComponent<Creature>();
        missileGo = new List<GameObject>();
        MissileAvatarTemplate missileAvatarTemplate = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (missileAvatarTemplate == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }
        // The target is looked up by GameObject name once; if none matches, nothing is spawned.
        target = GameObject.Find(targetName);
        if (null == target)
        {
            return;
        }
        csTarget = target.GetComponent<Creature>();
        targetPos = target.transform.position + targetOffset;
        orignPos = gameObject.transform.position + orignOffset;
        int load = 0;
        for (int i = 0; i < trajectoryNum; i++)
        {
            AssetLoader.LoadBy(gameObject, missileAvatarTemplate.assetPath, (assetObj) =>
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + missileAvatarTemplate.assetPath);
                    return;
                }
                Vector3 forward = orignPos - targetPos;
                // load counts successful callbacks and sets the placement along the line. With
                // trajectoryNum 5 and lineoffset 0.2, the ratios are 0.2, 0.36, 0.52, 0.68 and
                // 0.84. The 1f makes the first division floating point.
                float ratio = (1f * load / trajectoryNum) + lineoffset * (trajectoryNum - load) / trajectoryNum;
                load++;
                // forward points from the target back to the origin, so each clone faces away from
                // the target.
                GameObject missile = Instantiate(assetObj, Vector3.Lerp(orignPos, targetPos, ratio), Quaternion.LookRotation(forward.normalized)) as GameObject;
                missileGo.Add(missile);
                return;
            }, GameAsset.AssetLoadPriority.Middle, null, true);
        }
    }
    void Update()
    {
        // Calling OnDestroy here removes the spawned missiles but leaves this component running,
        // so it repeats every frame while the condition holds.
        if (csSelf != null && csSelf.hp <= float.Epsilon)
        {
            OnDestroy();
            return;
        }
        if (csTarget != null && csTarget.hp <= float.Epsilon)
        {
            OnDestroy();
            return;
        }
        if (target == null)
        {
            OnDestroy();
            return;
        }
    }
    void OnDestroy()
    {
        for (int i = 0; i < missileGo.Count; i++)
        {
            if (missileGo[i] != null)
                Destroy(missileGo[i]);
        }
    }
}
