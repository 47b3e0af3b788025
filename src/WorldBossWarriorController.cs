/*
 * Drives the hero in the world boss scene. Start sets up the joystick and camera, and each frame
 * Update passes input to ControllerUtility, moves the camera target onto the hero and records its
 * position. WalkTo and StopAutoWalk run and cancel automatic walks, as in the city. gameCamera
 * must be assigned before Start, because Start reads it without a fallback.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;

public class WorldBossWarriorController : MonoBehaviour
{
    public static Vector3 warriorPosition = Vector3.zero;

    public Camera gameCamera;
    public float zPosition;

    public static bool isAutoWalking = false;

    private LookTargetCamera cameraController;
    private ControllerUtility.WarriorControlState controlState;
    public static WorldBossWarriorController instance;

    public static Warrior warrior { get; private set; }

    private bool initedCameraTargetPos = false;

    public bool firstCameraLookAt = false;

    private LuaFunction lastFunc;

    void Start()
    {
        instance = this;
        warrior = gameObject.GetComponent<Warrior>();

        if (warrior != null)
        {
            KofJoystickEvent.OnWarriorLoaded(warrior);
        }

        cameraController = gameCamera.GetComponent<LookTargetCamera>();
        if (cameraController == null)
        {
            cameraController = gameCamera.gameObject.AddComponent<LookTargetCamera>();
        }

        // Also reads warrior here, so the warrior component must be present when the player is not
        // on level 1.
        if (Player.mainPlayer.level != 1)
        {
            WorldBossWarriorController.warriorPosition = warrior.transform.position;
            cameraController.targetPosition = WorldBossWarriorController.warriorPosition;
            cameraController.UpdateTargetPosImmediate(WorldBossWarriorController.warriorPosition);
        }


        initedCameraTargetPos = true;
    }

    void Update()
    {
        if (warrior == null)
        {
            return;
        }

        // firstCameraLookAt becomes true once, when the camera's last target lies within 0.1 units
        // of the hero.
        if (initedCameraTargetPos && firstCameraLookAt == false && cameraController.lastTargetPosition.HasValue)
        {
            if (Vector3.Distance(cameraController.lastTargetPosition.Value, warrior.transform.position) <= 0.1f)
            {
                firstCameraLookAt = true;
            }
        }

        // controlState carries input state from one frame to the next by reference.
        ControllerUtility.UpdateWarriorControl(gameCamera, warrior, ref controlState);

        cameraController.targetPosition = warrior.transform.position;
        WorldBossWarriorController.warriorPosition = warrior.transform.position;
    }

    /// <summary>
    /// Ends any running WalkTo, stops the hero and disposes its Lua callback without calling it;
    /// the buildings check the hero again.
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

        this.StopAllCoroutines();

        if (lastFunc != null)
        {
            lastFunc.Dispose();
            lastFunc = null;
        }
    }
    
    /// <summary>
    /// Runs the hero at default speed towards the target and finishes within 2.5 units, with no
    /// restart if he stops. The callback is called with target and disposed at the end. Without a
    /// warrior or target the callback is disposed uncalled.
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

        lastFunc = func;
        CityBuilding.stopCheckInside = true;
        Vector3 pos = target.transform.position;
        isAutoWalking = true;

        LuaSystem.Instance().RunScript("GetUIClass('MainPanel'):UpdateAutoUI(true)");

        warrior.RunTo(pos);
        while ((warrior.transform.position - pos).magnitude > 2.5f)
        {
            if (PlayerWalkManager.Instance().IsNeedUpdate() && PlayerWalkManager.Instance().IsMainCity()) // 发送坐标
            {
                msg.MsgWalk.SendWalk(pos);
            }

            yield return null;
        }

        isAutoWalking = false;

        LuaSystem.Instance().RunScript("GetUIClass('MainPanel'):UpdateAutoUI(false)");
        if (func != null)
        {
            func.Call(target);
            func.Dispose();
            lastFunc = null;
        }

        warrior.GetWarriorController().StopRun();
        CityBuilding.stopCheckInside = false;
    }
}
