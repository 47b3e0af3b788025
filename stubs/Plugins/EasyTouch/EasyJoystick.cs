// Stand-in for the game's modified EasyTouch joystick (EasyJoystick, MovingJoystick). There is no
// touch screen here: whoever drives the player feeds a drag with Drag(axis) and Release().
using UnityEngine;

/// <summary>What a joystick event reports.</summary>
public class MovingJoystick
{
    public string joystickName;
    public Vector2 joystickAxis;
    public EasyJoystick joystick;
}

public class EasyJoystick : MonoBehaviour
{
    public delegate void JoystickMoveHandler(MovingJoystick move);
    public delegate void JoystickMoveEndHandler(MovingJoystick move);

    public static event JoystickMoveEndHandler On_JoystickStart;
    public static event JoystickMoveHandler On_JoystickMove;
    public static event JoystickMoveEndHandler On_JoystickMoveEnd;

    /// <summary>Where on the screen a touch takes the stick: the city's own area or the battle area.</summary>
    public enum DynamicArea { UserDefined, Battle }

    public string JoystickName = "New joystick";
    public DynamicArea area = DynamicArea.Battle;
    public Vector2 JoystickAxis { get; private set; }

    bool dragging;
    bool ignoreDrag;
    bool skipNextDrag;

    /// <summary>The stick is dragged to axis (each component in -1..1); the first call of a drag starts it.</summary>
    public void Drag(Vector2 axis)
    {
        if (!isActiveAndEnabled)
            return;
        if (!dragging)
        {
            dragging = true;
            ignoreDrag = skipNextDrag;
            skipNextDrag = false;
            if (!ignoreDrag && On_JoystickStart != null)
                On_JoystickStart(Moving());
        }
        if (ignoreDrag)
            return;
        JoystickAxis = axis.magnitude > 1f ? axis.normalized : axis;
        if (On_JoystickMove != null)
            On_JoystickMove(Moving());
    }

    /// <summary>The finger leaves the stick.</summary>
    public void Release()
    {
        if (!dragging)
            return;
        dragging = false;
        JoystickAxis = Vector2.zero;
        if (!ignoreDrag && On_JoystickMoveEnd != null)
            On_JoystickMoveEnd(Moving());
        ignoreDrag = false;
    }

    /// <summary>The stick goes back to rest; a drag in progress ends without an event.</summary>
    public void ResetPosition()
    {
        dragging = false;
        ignoreDrag = false;
        JoystickAxis = Vector2.zero;
    }

    public void OnSceneLoaded()
    {
        ResetPosition();
        skipNextDrag = false;
    }

    /// <summary>The next drag is ignored, e.g. the touch that closed a panel over the stick.</summary>
    public void DisableOnce()
    {
        skipNextDrag = true;
    }

    void OnDisable()
    {
        ResetPosition();
    }

    MovingJoystick Moving()
    {
        return new MovingJoystick { joystickName = JoystickName, joystickAxis = JoystickAxis, joystick = this };
    }
}
