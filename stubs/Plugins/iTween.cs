// Stand-in for the iTween animation library: a tween is a component on its target that eases the
// value over the time given (iTween's default ease, easeOutExpo) and then removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 from;
    Vector3 to;
    float duration;
    float elapsed;

    /// <summary>Scales the object to the local scale given in time seconds.</summary>
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        // A new scale tween replaces the one running on the object.
        foreach (iTween running in target.GetComponents<iTween>())
            Destroy(running);
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.localScale;
        tween.to = scale;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        transform.localScale = Vector3.LerpUnclamped(from, to, t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t));
        if (t >= 1f)
            Destroy(this);
    }
}
