using UnityEngine;
using System.Collections;
using Phantom;


/// <summary>
/// Moves a GameUnit from its current position to targetpos at a constant speed while the fight is
/// paused, then restores navigation, animation and camera damping.
/// </summary>
public class GameUnitMoveLerp : MonoBehaviour
{
    public Transform targetpos;
    public float speed = 1.0F;
    public float camSpeed = 5f;
    public float delay = 0.1f;
                
    GameUnit target = null;
    
    void Awake() {
        target = gameObject.GetComponent<GameUnit>();
    }

    Vector3 vStartPos;
    float startTime;
    float journeyLength = 1.0f;
    IEnumerator StartPlayCoroutine()
    {
        yield return new WaitForSeconds(delay);

        // The fight stays paused and the nav agent off for the whole glide, so nothing else moves
        // the unit while the position is set by hand.
        FightMgr.pause = true;
        target.navAgent.enabled = false;
        target.SetAnimatorSpeed(0);
        // Keep a note of the time the movement started.
        startTime = Time.time;
        vStartPos = target.transform.position;

        // Calculate the journey length.
        journeyLength = Vector3.Distance(vStartPos, targetpos.position);
       
        LookTargetCamera cmpLookTargetCamera
             = Camera.main.GetComponent<LookTargetCamera>();
        // The camera damping speed is saved here and only put back when the glide completes;
        // stopping the coroutine early leaves camSpeed in place.
        float fOldCamSpeed = cmpLookTargetCamera.dampSpeed;        
        cmpLookTargetCamera.dampSpeed = camSpeed;
        while (true)
        {
            float distCovered = (Time.time - startTime) * speed; 
            // Fraction grows linearly, e.g. speed 1 over a 4-unit journey gives 0.5 after 2
            // seconds. A zero-length journey gives infinity or NaN, which ends the glide at once.
            float fracJourney = distCovered / journeyLength;
            // Once the fraction reaches 1 the unit is placed on the target and everything is
            // restored.
            if(fracJourney >= 1 || float.IsNaN(fracJourney))
            {
                target.transform.position = targetpos.position;
                target.navAgent.enabled = true;
                FightMgr.pause = false;
                cmpLookTargetCamera.dampSpeed = fOldCamSpeed;
                target.SetAnimatorSpeed(1);
                break;
            }
            target.transform.position = Vector3.Lerp(vStartPos, targetpos.position, fracJourney);
            yield return null;
        }
    }
    
    public void StartPlay()
    {
        // Awake found no GameUnit on this object, so there is nothing to move.
        if(target == null)
        {
            return;
        }

        StartCoroutine(StartPlayCoroutine());
    }
    
    [ContextMenu("Play")] 
    public void Play()
    {
        StartPlay();
    }
}
