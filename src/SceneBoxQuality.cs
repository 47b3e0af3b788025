/*
 * Switches between quality variants: SetQuality deactivates every object in goQualityList, then
 * activates the one at qualityLV. An out-of-range level leaves all of them hidden.
 */
using UnityEngine;

public class SceneBoxQuality : UnityEngine.MonoBehaviour {
    //various quality type
    public GameObject[] goQualityList;
	
	//actions
	private void SetQuality(int qualityLV) {
		foreach(GameObject go in goQualityList) {
			go.SetActive(false);
		}
		
		if(qualityLV >= 0 && qualityLV < goQualityList.Length) {
			goQualityList[qualityLV].SetActive(true);
		}
	}
}
