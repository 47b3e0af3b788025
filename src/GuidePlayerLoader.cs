/*
 * Parses an assigned JSON asset into a Player; the static helper finds the loader in the scene,
 * registers a parsed player as the guide player and returns it, or null when no loader or text
 * exists.
 */
using UnityEngine;

public class GuidePlayerLoader : MonoBehaviour {

	public TextAsset guidePlayerJsonText;

	// Use this for initialization
	void Awake () {
	
	}
	void Start () {
	
	}
	void Update () {
	}
	public Player LoadGuidePlayer() {
		if (guidePlayerJsonText == null || string.IsNullOrEmpty (guidePlayerJsonText.text)) {
			return null;
		}

		return JsonHelper.ToObject <Player>(guidePlayerJsonText.text, false);
	}

	public static Player LoadGuidePlayerAsMainPlayer() {
		GuidePlayerLoader loader = GameObject.FindObjectOfType <GuidePlayerLoader> ();
		if (loader == null) {
			return null;
		}

		Player player = loader.LoadGuidePlayer ();
		if (player != null)
			PlayerUtility.SetGuidePlayer (player);

		return player;
	}
}
