/*
 * Drives the city hero on the warrior it is attached to. Start hooks up the joystick and the
 * camera, and Update keeps the camera and the static warriorPosition on the hero each frame.
 * WalkTo and StopAutoWalk run and cancel automatic walks to a target, toggling the main panel's
 * auto UI through Lua. The statics are shared state: CityScript reads warriorPosition when
 * respawning and reads instance.firstCameraLookAt before showing popups.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;

public class CityWarriorController : MonoBehaviour
{
    /// <summary>
    /// Also read by CityScript.SpawnWarrior, where a zero value means no position is known yet.
    /// </summary>
    public static Vector3 warriorPosition = Vector3.zero;

    public Camera gameCamera;
    public float zPosition;

    public static bool isAutoWalking = false;

    private LookTargetCamera cameraController;
    private ControllerUtility.WarriorControlState controlState;
    public static CityWarriorController instance;

    public static Warrior warrior { get; private set; }

    private bool initedCameraTargetPos = false;

    /// <summary>
    /// Stays false if Start returns early for lack of a camera, because initedCameraTargetPos is
    /// then never set.
    /// </summary>
    public bool firstCameraLookAt = false;

    /// <summary>
    /// The callback of the walk in progress, kept so StopAutoWalk can dispose of it.
    /// </summary>
    private LuaFunction lastFunc;

    void Start()
    {
        StartCoroutine(CityBuilding.StopCheckInside());
        instance = this;
        // instance and warrior are static, so the last controller to start replaces any earlier
        // one.
        warrior = gameObject.GetComponent<Warrior>();

        if (warrior != null)
        {
            KofJoystickEvent.OnWarriorLoaded(warrior);
        }

        if (gameCamera == null)
        {
            gameCamera = Camera.main;
        }

        if (gameCamera == null)
        {
            return;
        }

        cameraController = gameCamera.GetComponent<LookTargetCamera>();
        if (cameraController == null)
        {
            cameraController = gameCamera.gameObject.AddComponent<LookTargetCamera>();
        }

        // On levels other than 1 the camera snaps straight to the hero. On level 1 CityScript has
        // already aimed it at the spawn point.
        if (Player.mainPlayer != null && Player.mainPlayer.level != 1 && warrior != null)
        {
            CityWarriorController.warriorPosition = warrior.transform.position;
            cameraController.targetPosition = CityWarriorController.warriorPosition;
            cameraController.UpdateTargetPosImmediate(CityWarriorController.warriorPosition);
        }

        initedCameraTargetPos = true;

        FightMgr.pause = false;
    }

    void Update()
    {
        if (warrior == null)
        {
            return;
        }

        // The flag is set once, when the camera looks within 0.1 units of the warrior, and
        // CityScript waits on it.
        if (initedCameraTargetPos && firstCameraLookAt == false && cameraController != null && cameraController.lastTargetPosition.HasValue)
        {
            if (Vector3.Distance(cameraController.lastTargetPosition.Value, warrior.transform.position) <= 0.1f)
            {
                firstCameraLookAt = true;
            }
        }

        // The camera follows the hero every frame. The recorded position lets a respawn reuse it.
        Vector3 position = warrior.transform.position;

        if (cameraController != null)
        {
            cameraController.targetPosition = position;
        }
        CityWarriorController.warriorPosition = position;
    }

    /// <summary>
    /// StopAllCoroutines ends any running WalkTo and the hero stops where he is. Its pending Lua
    /// callback is disposed without being called, and the buildings check the hero again.
    /// </summary>
    public void StopAutoWalk()
    {
        CityBuilding.stopCheckInside = false;
        if (isAutoWalking)
        {
            isAutoWalking = false;
            LuaSystem.Instance().RunScript("GetUIClass('MainPanel'):UpdateAutoUI(false)");
            if (warrior != null)
            {
                warrior.GetWarriorController().StopRun();
            }
        }

        // Only stops coroutines started through this component, so WalkTo must be run with its
        // StartCoroutine to be cancellable here.
        this.StopAllCoroutines();

        if (lastFunc != null)
        {
            lastFunc.Dispose();
            lastFunc = null;
        }
    }

    /// <summary>
    /// The callback is always disposed. When there is no warrior or target it is disposed uncalled;
    /// otherwise it is called with target once the warrior is within 2.5 units.
    /// </summary>
    public IEnumerator WalkTo(GameObject target, LuaFunction func)
    {
        if (warrior == null || target == null)
        {
            if (func != null)
            {
                func.Dispose();
            }
            yield break;
        }

        // stopCheckInside stays true for the whole walk and is cleared when it ends or by
        // StopAutoWalk.
        lastFunc = func;
        CityBuilding.stopCheckInside = true;
        Vector3 pos = target.transform.position;
        if (target.name == "99")
        {
            // The integer overload gives an x offset of -2..1, and z is offset by -0.5..0, so
            // walkers to that target do not all stop on one spot.
            pos += new Vector3(UnityEngine.Random.Range(-2, 2), 0f, UnityEngine.Random.Range(-0.5f, 0f));
        }
        isAutoWalking = true;

        LuaSystem.Instance().RunScript("GetUIClass('MainPanel'):UpdateAutoUI(true)");

        // The first run uses a random speed factor of 0.6 to 1. If the hero stops short, the loop
        // restarts the run with 0.2.
        warrior.RunTo(pos, UnityEngine.Random.Range(0.6f, 1f));
        while ((warrior.transform.position - pos).magnitude > 2.5f)
        {
            // While walking, the destination is sent whenever the walk manager asks for an update
            // in the main city.
            if (PlayerWalkManager.Instance().IsNeedUpdate() && PlayerWalkManager.Instance().IsMainCity()) // 发送坐标
            {
                msg.MsgWalk.SendWalk(pos);
            }

            if (warrior.IsStop())
            {
                warrior.RunTo(pos, 0.2f);
            }

            yield return null;
        }

        isAutoWalking = false;

        LuaSystem.Instance().RunScript("GetUIClass('MainPanel'):UpdateAutoUI(false)");

        //执行回调
        if (func != null)
        {
            func.Call(target);
            func.Dispose();
            lastFunc = null;
        }

        //停止行走
        warrior.GetWarriorController().StopRun();
        CityBuilding.stopCheckInside = false;
    }
}
