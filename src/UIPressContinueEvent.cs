using System;
using UnityEngine;

/// <summary>
/// Turns a press on its widget (NGUI's OnPress message) into repeats: once held for delay seconds,
/// OnContinue runs every interval seconds until the release; OnPressRelease runs on each release.
/// </summary>
public class UIPressContinueEvent : MonoBehaviour
{
    public Action OnContinue;
    public Action OnPressRelease;

    public float delay = 0.5f;
    public float interval = 0.1f;

    private bool pressed;
    private float nextTime;

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            pressed = true;
            nextTime = Time.realtimeSinceStartup + delay;
            return;
        }
        if (!pressed)
        {
            return;
        }
        pressed = false;
        if (OnPressRelease != null)
        {
            OnPressRelease();
        }
    }

    void OnDisable()
    {
        pressed = false;
    }

    void Update()
    {
        if (!pressed || Time.realtimeSinceStartup < nextTime)
        {
            return;
        }
        nextTime = Time.realtimeSinceStartup + interval;
        if (OnContinue != null)
        {
            OnContinue();
        }
    }
}
