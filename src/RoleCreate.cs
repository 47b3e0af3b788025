/*
 * Turns a role-selection carousel with horizontal mouse drags. A drag past deltaX pixels plays the
 * tween a further perAngle degrees around Y and steps curIndex. When the tween finishes, the Lua
 * function named by luaFunction receives the new index counted from 1. Input is ignored while
 * bPlaying is set.
 */
using UnityEngine;

public class RoleCreate : UnityEngine.MonoBehaviour
{
    private Vector3 lastPos;
    private bool bMouseDown = false;
    public static float perAngle = 120f;
    private int clickMask;

    public TweenRotation tweener;
    public static string luaFunction = "OnCreateHeroSelected";

    private int curIndex;
    private bool bPlaying;

    private float deltaX = 150f;
    protected void Awake()
    {
        curIndex = 0;
        bPlaying = false;
        tweener.onFinished.Add(new EventDelegate(delegate()
        {
            bPlaying = false;

            if (!string.IsNullOrEmpty(luaFunction))
            {
                LuaSystem.Instance().CacheCall(luaFunction, curIndex + 1);
            }
        }));
    }

    private void Update()
    {
        if (bPlaying)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Input.mousePosition;
            bMouseDown = true;

        }

        if (bMouseDown && Input.GetMouseButton(0))
        {
            Vector3 tempDelta = Input.mousePosition - lastPos;
            if(Mathf.Abs(tempDelta.x) < deltaX)
                return;

            bMouseDown = false;
            // Snaps to the previous target and starts the next turn from it; to keeps that angle
            // until the step below is added.
            tweener.value = Quaternion.Euler(tweener.to);
            tweener.from = tweener.to;
            tweener.to = tweener.from;

            if (tempDelta.x < 0)
            {
                tweener.to += new Vector3(0, perAngle, 0);
                curIndex--;
            }
            else
            {
                tweener.to += new Vector3(0, -perAngle, 0);
                curIndex++;
            }

            // With perAngle 120, maxCnt is 3. From index 0 a leftward drag gives -1, which C# %
            // keeps at -1, so it wraps to 3 + -1 = 2.
            int maxCnt = (int)(360 / perAngle);
            curIndex %= maxCnt;
            if(curIndex < 0)
                curIndex = maxCnt + curIndex;

            bPlaying = true;

            tweener.ResetToBeginning();
            tweener.PlayForward();

        }
    }

    private void OnPress()
    {
        if (Camera.main == null)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Casts up to 200 units against the clickMask layers; a hit arms drag tracking just like a
        // mouse-down.
        if (Physics.Raycast(ray, out hit, 200, this.clickMask))
        {
            this.bMouseDown = true;
        }
    }
}
