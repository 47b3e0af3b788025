/*
 * Hands the JSON text of an assigned asset to LuaHelp.SetFightPlayers, both on Start and when the
 * static entry point finds a loader in the scene; a missing or empty asset does nothing.
 */
using UnityEngine;

public class GuideFightPlayerLoader : MonoBehaviour {

	public TextAsset guidePlayerJsonText;

	public static void LoadGuideFightPlayerData() {
		GuideFightPlayerLoader loader = GameObject.FindObjectOfType <GuideFightPlayerLoader>();
		if (loader == null) {
			return;
		}
		loader.LoadGuideFightPlayer ();
	}
	// Use this for initialization
	void Start () {
		LoadGuideFightPlayer ();
	}

	public void LoadGuideFightPlayer() {
		if (guidePlayerJsonText == null || string.IsNullOrEmpty(guidePlayerJsonText.text)) {
			return;
		}

		LuaHelp.SetFightPlayers (guidePlayerJsonText.text);
	}

}
