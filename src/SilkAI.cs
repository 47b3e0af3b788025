/*
 * Stretches its GameObject as a beam from the caster's hand to the target for skillTime seconds,
 * then destroys it. caster and target are set on the component before Start. Start picks the hand
 * nearer the target, and each Update re-aims the object and scales it along z so its length
 * follows the target. It also destroys itself as soon as either unit is gone.
 */
using UnityEngine;

public class SilkAI : MonoBehaviour
{
    [HideInInspector]
    public GameUnit target;
    [HideInInspector]
    public GameUnit caster;
    private float skillTime = 0.6f;
    private float timeRecord = 0;
    private Transform casterHand; //'Bip01 L Hand ' or 'Bip01 R Hand'
    private float proportion = 2;
    private Vector3 targetOffset = new Vector3(0, 0.7f, 0); //the value is manually set by me.
    private Vector3 casterOffset = new Vector3(0, 0.7f, 0);

    void Start()
    {
        if (caster == null)
        {
            return;
        }
        // Falls back to the caster's own transform when a hand bone is not found.
        Transform LeftHand = caster.transform.FindRecursively("Bip01 L Hand") ?? caster.transform;
        Transform RightHand = caster.transform.FindRecursively("Bip01 R Hand") ?? caster.transform;

        if (target != null)
        {
            float distanceLH = 0, distanceRH = 0;
            distanceLH = (LeftHand.position - target.transform.position).magnitude;
            distanceRH = (RightHand.position - target.transform.position).magnitude;
            casterHand = distanceLH < distanceRH ? LeftHand : RightHand; //choose the closest one.
            gameObject.transform.position = casterHand.position;
        }
    }

    void Update()
    {
        if (target == null || caster == null)
        {
            Object.Destroy(gameObject);
            return;
        }
        // timeRecord adds up frame time; at 0.6 s the object is removed even if both units still
        // exist.
        timeRecord += Time.deltaTime;
        //predect chore skill end when skill time is over.
        if (timeRecord >= skillTime)
        {

            Object.Destroy(gameObject);
            return;
        }

        //calculate proper pos and dir.
        Vector3 toTarget = target.transform.position + targetOffset - casterHand.position;
        // The z scale is twice the distance from hand to the offset target point: a point 3 units
        // away gives a z scale of 6.
        toTarget = toTarget * proportion;
        gameObject.transform.localScale = new Vector3(1, 1, toTarget.magnitude);
        gameObject.transform.rotation = Quaternion.LookRotation(toTarget);
        gameObject.transform.position = casterHand.position;
    }
}
