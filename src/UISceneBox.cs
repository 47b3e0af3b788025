using UnityEngine;

/// <summary>
/// A 3D box shown in the UI: it holds one model at its avatar point, on its own layer.
/// </summary>
public class UISceneBox : MonoBehaviour
{
    /// <summary>
    /// Where the model stands; the box itself when not set.
    /// </summary>
    public Transform avatarPoint;

    private GameObject avatar;

    /// <summary>
    /// Puts the model in the box in place of the one shown, at the given scale, playing the state
    /// when one is named.
    /// </summary>
    public void SetAvatar(GameObject model, string state, float scale)
    {
        if (avatar != null && avatar != model)
        {
            Destroy(avatar);
        }
        avatar = model;
        if (model == null)
        {
            return;
        }

        model.SetLayerRecursively(gameObject.layer);
        model.transform.AttachTo(avatarPoint != null ? avatarPoint : transform, true);
        model.transform.localScale = Vector3.one * scale;
        if (!string.IsNullOrEmpty(state))
        {
            Animator animator = model.GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play(state);
            }
        }
    }
}
