/*
 * On Awake, waits one frame if the scene is still loading, then snaps the main camera's
 * LookTargetCamera onto spwanPos. Nothing happens if the camera lacks that component.
 */
using UnityEngine;
using System.Collections;

public class CitySelector : MonoBehaviour
{
    public Transform spwanPos;
    void Awake()
    {
        StartCoroutine(LookTarget());
    }

    IEnumerator LookTarget()
    {
        if (Scene.isLoading)
            yield return null;
        LookTargetCamera cameraController = Camera.main.GetComponent<LookTargetCamera>();
        if (cameraController != null)
        {
            cameraController.targetPosition = spwanPos.position;
            cameraController.UpdateTargetPosImmediate(spwanPos.position);
        }
    }
}
