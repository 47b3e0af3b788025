using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows fight-power changes one after another: each change queued by AddPowerChange appears as a copy
/// of powerObject, its label giving the signed amount, at the next of bornPositions (at
/// commonBronTransform when there are none), and goes after showTime seconds.
/// </summary>
public class PropertyEffectQueue : MonoBehaviour
{
    public Transform commonBronTransform;
    public GameObject powerObject;
    public Transform[] bornPositions;
    public float interval = 0.3f;
    public float showTime = 1.5f;

    private Queue<float> powerChanges = new Queue<float>();
    private List<GameObject> shown = new List<GameObject>();
    private float nextShowTime;
    private int nextPosition;

    /// <summary>Drops the queued changes; with clearShown the ones on screen go too.</summary>
    public void Reset(bool clearShown)
    {
        powerChanges.Clear();
        nextPosition = 0;
        if (clearShown)
        {
            foreach (GameObject obj in shown)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
            shown.Clear();
        }
    }

    public void AddPowerChange(float change)
    {
        if (change != 0f)
        {
            powerChanges.Enqueue(change);
        }
    }

    void Update()
    {
        if (powerChanges.Count == 0 || powerObject == null || Time.time < nextShowTime)
        {
            return;
        }
        nextShowTime = Time.time + interval;
        Show(powerChanges.Dequeue());
    }

    void Show(float change)
    {
        Transform parent = commonBronTransform;
        if (bornPositions != null && bornPositions.Length > 0)
        {
            parent = bornPositions[nextPosition % bornPositions.Length];
            nextPosition++;
        }
        GameObject obj = NGUITools.AddChild(parent != null ? parent.gameObject : gameObject, powerObject);
        obj.SetActive(true);
        UILabel label = obj.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = (change > 0f ? "+" : "") + Mathf.RoundToInt(change);
        }
        shown.RemoveAll(o => o == null);
        shown.Add(obj);
        Destroy(obj, showTime);
    }
}
