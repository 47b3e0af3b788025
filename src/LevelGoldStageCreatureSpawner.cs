/*
 * A component whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;
using KFrame;

public class LevelGoldStageCreatureSpawner : MonoBehaviour
{
	void Start ()
    {
        
    }
	
	void Update ()
    {
	    
	}
}
