/*
 * Connects the EasyJoystick events to a WorldShip. While enabled it subscribes to the static
 * start, move and end events, records whether the stick is held and its raw axis for the static
 * queries, and turns each move of the joystick named "Move_Turn_Joystick" into a camera-relative,
 * scaled target for ship.MoveTo. If the same direction comes in again, it is sent again only when
 * mTimer reports its next tick. Releasing that joystick calls ship.StopMove. The most recent
 * instance to run Awake is published as Instance and kept across scene loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CaptainJoystick : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The static helpers return defaults while it is null.
    /// </summary>
    public static CaptainJoystick Instance { get; protected set; }

    public WorldShip ship;

    /// <summary>
    /// True between a joystick start event and a move-end event; IsWorking and DelayStop read it.
    /// </summary>
    bool IsStart = false;

    Vector2 CurMoveDirection = Vector2.zero;

    void Awake()
    {
        Instance = this;

        // Requires a GameObject with this exact name, carrying an EasyJoystick, to exist when
        // Awake runs.
        joyStick = GameObject.Find("Move_Turn_Joystick").GetComponent<EasyJoystick>();
        DontDestroyOnLoad(this);

        // Primes the resend timer; On_JoystickMove restarts it with 0.5 whenever the direction
        // changes.
        mTimer.StartUp(0.08f);
    }

    public static bool IsWorking()
    {
        return Instance != null && Instance.IsStart; 
    }

    public static Vector2 Dir()
    {
        if(Instance != null)
            return Instance.CurMoveDirection;
        return Vector2.zero;
    }

    public static bool IsEnable()
    {
        return Instance != null && Instance.enabled;
    }

    void OnEnable()
    {
        // The start event uses the same delegate type as the move-end event. The handlers are
        // attached only while the component is enabled.
        EasyJoystick.On_JoystickStart += new EasyJoystick.JoystickMoveEndHandler(On_JoystickStart);
        EasyJoystick.On_JoystickMove += new EasyJoystick.JoystickMoveHandler(On_JoystickMove);
        EasyJoystick.On_JoystickMoveEnd += new EasyJoystick.JoystickMoveEndHandler(On_JoystickMoveEnd);
    }

    void OnDisable()
    {
        EasyJoystick.On_JoystickStart -= new EasyJoystick.JoystickMoveEndHandler(On_JoystickStart);
        EasyJoystick.On_JoystickMove -= new EasyJoystick.JoystickMoveHandler(On_JoystickMove);
        EasyJoystick.On_JoystickMoveEnd -= new EasyJoystick.JoystickMoveEndHandler(On_JoystickMoveEnd);
    }

    void OnDestroy()
    {
        // Removing handlers that OnDisable already removed leaves the events unchanged, because
        // removing an absent delegate has no effect.
        EasyJoystick.On_JoystickStart -= new EasyJoystick.JoystickMoveEndHandler(On_JoystickStart);
        EasyJoystick.On_JoystickMove -= new EasyJoystick.JoystickMoveHandler(On_JoystickMove);
        EasyJoystick.On_JoystickMoveEnd -= new EasyJoystick.JoystickMoveEndHandler(On_JoystickMoveEnd);
    }

    void On_JoystickStart(MovingJoystick move)
    {
        IsStart = true;
    }

    /// <summary>
    /// Waits 0.1 s and stops the ship only if the stick has not been pressed again in the meantime.
    /// </summary>
    IEnumerator DelayStop()
    {
        yield return new WaitForSeconds(0.1f);

        if (!IsStart && ship != null)
        {
            ship.StopMove();
        }
    }

    /// <summary>
    /// State is cleared for any joystick, but only the release of the named joystick stops the
    /// ship.
    /// </summary>
    void On_JoystickMoveEnd(MovingJoystick move)
    {
        IsStart = false;
        CurMoveDirection = Vector2.zero;

        if(ship == null)
        {
            return;
        }

        if (move.joystickName == "Move_Turn_Joystick")
        {
          
            ship.StopMove();
        }



    }

    /// <summary>
    /// Camera yaw in degrees, used to rotate stick input into world space. No code in this class
    /// writes it.
    /// </summary>
    public float yAngle;

    /// <summary>
    /// The last direction sent to MoveTo; each new direction is compared against it.
    /// </summary>
    Vector3 vOldDir = Vector3.zero;

    CTimer mTimer = new CTimer();
    EasyJoystick joyStick;

    /// <summary>
    /// While false, moves still update CurMoveDirection but never reach the ship.
    /// </summary>
    public static bool IsEnableControl = true;

    void On_JoystickMove(MovingJoystick move)
    {
        if (move.joystickName == "Move_Turn_Joystick")
        {
            CurMoveDirection = move.joystickAxis;

            //摇杆锁定
            if (!IsEnableControl)
            {
                return;
            }

            // Rotates the axis by -yAngle about the vertical axis. For yAngle = 90 and axis (0,1):
            // x = 0 - 1*sin(-90°) = 1 and z = 0 + 1*cos(-90°) = 0, so pushing up moves along +x.
            Vector3 dir = new Vector3(move.joystickAxis.x, 0, move.joystickAxis.y);
            //摇杆与镜头中说分的ViewMatrix变换，而非cameratranform，分别计算这两种框架
            dir.x = move.joystickAxis.x * Mathf.Cos(-yAngle * Mathf.Deg2Rad) - move.joystickAxis.y * Mathf.Sin(-yAngle * Mathf.Deg2Rad);
            dir.z = move.joystickAxis.x * Mathf.Sin(-yAngle * Mathf.Deg2Rad) + move.joystickAxis.y * Mathf.Cos(-yAngle * Mathf.Deg2Rad);

            // Rotation keeps the length, so this is a dead zone on the raw stick: inputs shorter
            // than 0.2 are ignored.
            if (dir.magnitude < 0.2f)
            {
                return;
            }
            // Small pushes are boosted more than large ones: 0.3 becomes 5.4 (x18), 0.5 becomes 3
            // and 1.0 becomes 6 (x6).
            if (dir.magnitude < 0.5f)
            {
                dir *= 18f;
            }
            else
            {
                dir *= 6f;
            }


            // Unity's Vector3 equality uses a small tolerance, so tiny jitter counts as the same
            // direction. A new direction is sent at once and restarts the timer.
            if (dir != vOldDir)
            {
                if (ship != null)
                {
                    ship.MoveTo(dir);
                }
                vOldDir = dir;
                mTimer.StartUp(0.5f);//MoveTo中会预判futureDistance，
            }
            else
            {
                // If the same direction is held, MoveTo is resent only when the timer reports it
                // is active and its next time has come.
                if (mTimer.IsActive() && mTimer.ToNextTime())
                {
                    if (ship != null)
                    {
                        ship.MoveTo(dir);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if Awake found no EasyJoystick component.
    /// </summary>
    public void DisableOnce()
    {
        if (joyStick != null)
        {
            joyStick.DisableOnce();
        }
    }
}
