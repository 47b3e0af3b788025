using UnityEngine;

/// <summary>
/// A HUD panel bound to a HudTarget; it goes away with its target.
/// </summary>
public class HudPanelLogic : MonoBehaviour
{
    public HudTarget hudTarget;

    /// <summary>
    /// The texts floated over the target, latest last.
    /// </summary>
    public System.Collections.Generic.List<string> floatingTexts = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Floats text over the target in the style numbered style.
    /// </summary>
    public void AddFloatingText(string text, int style)
    {
        floatingTexts.Add(text);
    }

    public void AddFloatingText(string text, FloatingTextBehavoir behavoir)
    {
        AddFloatingText(text, (int)behavoir);
    }

    /// <summary>The camera that sees the target (the main camera by default) and the UI's camera.</summary>
    public Camera gameCamera;
    public Camera uiCamera;

    /// <summary>
    /// The panel is not drawn while its target is hidden or behind the camera.
    /// </summary>
    public bool disableIfInvisible = true;
    /// <summary>
    /// While the target is off screen the panel stays at the screen's side.
    /// </summary>
    public bool staySideIfInvisible = false;

    /// <summary>
    /// Follows the target on screen; the UI camera places it in the UI.
    /// </summary>
    public virtual void Update()
    {
        if (hudTarget == null)
        {
            Destroy(gameObject);
            return;
        }
        if (gameCamera == null)
        {
            gameCamera = Camera.main;
        }
        if (gameCamera == null)
        {
            return;
        }
        Vector3 viewport = gameCamera.WorldToViewportPoint(hudTarget.GetHudWorldPosition());
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.enabled = !disableIfInvisible || (hudTarget.gameObject.activeInHierarchy && viewport.z > 0f);
        }
        if (uiCamera != null)
        {
            if (staySideIfInvisible)
            {
                viewport.x = Mathf.Clamp01(viewport.x);
                viewport.y = Mathf.Clamp01(viewport.y);
            }
            transform.position = uiCamera.ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, 0f));
        }
    }
}
