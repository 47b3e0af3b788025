// Stand-in for NGUI's NGUITools helpers that the game calls, with the game's own FindChild.
using UnityEngine;

public static class NGUITools
{
    static bool mLoaded;
    static float mGlobalVolume = 1f;

    /// <summary>The volume of NGUI's UI sounds, kept in the player prefs under "Sound".</summary>
    public static float soundVolume
    {
        get
        {
            if (!mLoaded)
            {
                mLoaded = true;
                mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f);
            }
            return mGlobalVolume;
        }
        set
        {
            if (mGlobalVolume != value)
            {
                mLoaded = true;
                mGlobalVolume = value;
                PlayerPrefs.SetFloat("Sound", value);
            }
        }
    }

    /// <summary>The first descendant of the object with this name, depth first, inactive ones included; null when none.</summary>
    public static Transform FindChild(GameObject parent, string name)
    {
        if (parent == null)
            return null;
        foreach (Transform child in parent.transform)
        {
            if (child.name == name)
                return child;
            Transform found = FindChild(child.gameObject, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
