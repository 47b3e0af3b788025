/*
 * Every interval seconds, sends the named message to each object in objs through Unity
 * SendMessage, then restarts the timer at zero.
 */
using System;
using UnityEngine;

public class RepeatSendMessage : UnityEngine.MonoBehaviour {
    
    public float interval;
    public GameObject[] objs;

    private float curTime;
    public String message = "Start";

	// Update is called once per frame
	void Update () {

        curTime += Time.deltaTime;
        if (curTime > interval)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                objs[i].SendMessage(message);
            }
            curTime = 0;
        }
	
	}
}
