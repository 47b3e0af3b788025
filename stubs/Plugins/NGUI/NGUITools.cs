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

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        return comp != null ? comp : go.AddComponent<T>();
    }

    /// <summary>A copy of the prefab under parent, on the parent's layer, with a local identity transform.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>The camera that draws the layer: an event camera (UICamera) first, else the main camera; null when none does.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        foreach (UICamera eventCamera in Object.FindObjectsOfType<UICamera>())
        {
            Camera cam = eventCamera.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & (1 << layer)) != 0)
                return cam;
        }
        Camera main = Camera.main;
        return main != null && (main.cullingMask & (1 << layer)) != 0 ? main : null;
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
