// Stand-in for NGUI's UICamera: the event camera. There is no touch input here; it keeps the selected
// object and tells objects when they gain or lose the selection, and finds the collider under a
// screen point.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject mSelected;

    /// <summary>What the last Raycast hit.</summary>
    public static RaycastHit lastHit;

    /// <summary>A touch and how far it moved this frame; there is no touch input here, so none is current.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
    }

    public static MouseOrTouch currentTouch;

    /// <summary>
    /// The collider under the screen point, seen by an enabled event camera in its culling layers:
    /// its box (a BoxCollider's centre and size, else a unit box) projected to the screen. Of
    /// several, the widget drawn on top wins, then the nearest.
    /// </summary>
    public static bool Raycast(Vector3 inPos)
    {
        lastHit = new RaycastHit();
        int bestDepth = int.MinValue;
        foreach (UICamera eventCamera in FindObjectsOfType<UICamera>())
        {
            Camera cam = eventCamera.GetComponent<Camera>();
            if (cam == null || !cam.enabled)
                continue;
            foreach (Collider col in FindObjectsOfType<Collider>())
            {
                if (!col.enabled || (cam.cullingMask & (1 << col.gameObject.layer)) == 0)
                    continue;
                BoxCollider box = col as BoxCollider;
                Vector3 center = box != null ? box.center : Vector3.zero;
                Vector3 half = (box != null ? box.size : Vector3.one) * 0.5f;
                Vector3 a = cam.WorldToScreenPoint(col.transform.TransformPoint(center - half));
                Vector3 b = cam.WorldToScreenPoint(col.transform.TransformPoint(center + half));
                if (inPos.x < Mathf.Min(a.x, b.x) || inPos.x > Mathf.Max(a.x, b.x) || inPos.y < Mathf.Min(a.y, b.y) || inPos.y > Mathf.Max(a.y, b.y))
                    continue;
                UIWidget widget = col.GetComponent<UIWidget>();
                int depth = widget != null ? widget.depth : 0;
                float distance = Vector3.Distance(cam.transform.position, col.transform.position);
                if (lastHit.collider != null && (depth < bestDepth || (depth == bestDepth && distance >= lastHit.distance)))
                    continue;
                bestDepth = depth;
                lastHit = new RaycastHit { collider = col, distance = distance, point = col.transform.position };
            }
        }
        return lastHit.collider != null;
    }

    /// <summary>The object that has the keyboard focus; it gets OnSelect(false), the new one OnSelect(true).</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value)
                return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null)
                old.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
            if (value != null)
                value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
        }
    }
}
