/*
 * Connects a Lua-driven unit to Unity's Animator, HUD and movement. Start finds the Animator,
 * reuses or adds a CharacterController, routes Mecanim events to Lua through CheckUnitMessage,
 * adds a UnitOnAnimatorMove initialised with this unit, and creates the HUD panel before
 * base.Start runs. OnAnimatorMove decides on each animator step whether the root-motion delta
 * should move the unit, and Update applies the last stored delta. CallSpell and CallAppear
 * cross-fade into a state and report to Lua's BehaviourManager.CheckUnitMessage once layer 0
 * leaves it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SLua;
using Phantom;

[AddComponentMenu("KOF/Utils/LuaUnit")]
public class LuaUnit : LuaBehaviour, IAnimatorMove
{
    public Animator animator;    
    /// <summary>
    /// While true, OnAnimatorMove drops the root-motion delta, so animation cannot move the unit.
    /// </summary>
    public bool entangling = false;
    /// <summary>
    /// Maps each Animator layer name to its index. It is filled in Start, and a count of two or
    /// more makes OnAnimatorMove also check layer 1.
    /// </summary>
    protected Dictionary<string, int> animatorLayerNames = new Dictionary<string,int>();
    
    protected override void Start()
    {
        if (animator == null)
        {
            animator = GetComponentInChildren<Animator>();
        }

        // Reuses an existing controller or adds one. InitCharacterController writes to it, so that
        // call depends on Start having run.
        _characterController
            = NGUITools.AddMissingComponent<CharacterController>(gameObject);

        if (animator != null)
        {
            var emitter = animator.gameObject.GetComponent<MecanimEventEmitterWithData>();
            if (emitter != null)
            {
                emitter.bNotForUnitTarget = false;
                emitter.callForUnit = CheckUnitMessage;
            }

            for (int i = 0; i < animator.layerCount; ++i)
            {
                // If two layers share a name, the later index replaces the earlier one.
                animatorLayerNames[animator.GetLayerName(i)] = i;
            }
            aniMove = animator.gameObject.AddComponent<UnitOnAnimatorMove>();
            aniMove.Init(this);
        }

        if (hudTarget == null)
        {
            hudTarget = gameObject.AddComponent<HudTarget>();
        }

        hudTarget.autoCreateHudPanel = false;  //设置自动创建为flase，HudTar会在LuaUnit继承的LuaBehaviour类中的Start()也创建一次头顶UI框，这里强制取消HudTarwar的UI框创建,在下面调用HudTarget的CreateHudPanel创建头顶UI框
        hudTarget.CreateHudPanel("LuaUnitHudPanel");

        base.Start();

        // Started after base.Start. It polls each frame until the panel object exists and then
        // notifies Lua once; if the panel never appears, it keeps waiting.
        StartCoroutine(CheckHudPanel());
    }

    //使用协程判断UI框是否加载完毕
    IEnumerator CheckHudPanel()
    {
        while(hudPanelObj == null)
            yield return null;

        LuaSystem.Instance().CacheCall("BehaviourManager.OnCreateHud", new object[] { instanceId });
        yield return null;
    }


    public virtual bool CheckUnitMessage(string functionName, object param)
    {
        // A null or empty name, or the literal "NULL", returns false and nothing is sent. Any
        // other name is queued to Lua with the unit's instanceId, and the method returns true.
        if (string.IsNullOrEmpty(functionName) ||
            functionName == "NULL")
        {
            return false;
        }
        LuaSystem.Instance().CacheCall("BehaviourManager.CheckUnitMessage",
                    new object[] { instanceId, functionName, param });

        return true;
    }
    
    void Update()
    {
        UpdateMovement();
    }
    
    void UpdateMovement()
    {
        if (animator == null)
        {
            return;
        }

        // Update moves the unit by whatever delta OnAnimatorMove last stored, in world space; null
        // or a zero vector leaves it in place.
        if (animatorDeltaPostion != null
        && animatorDeltaPostion != Vector3.zero)
        {
            transform.Translate(animatorDeltaPostion.Value, Space.World);            
        }
    }
    public bool isIdle
    {
        get
        {
            if (animator == null)
            {
                return false;
            }
            // isIdle and isRun look only at layer 0, and each also accepts the mirrored variant of
            // its state.
            var info = animator.GetCurrentAnimatorStateInfo(0);
            return info.IsName("Idle") || animator.GetCurrentAnimatorStateInfo(0).IsName("Idle_Mirror");
        }
    }

    public bool isRun
    {
        get
        {
            if (animator == null)
            {
                return false;
            }
            var info = animator.GetCurrentAnimatorStateInfo(0);
            return info.IsName("Run") || animator.GetCurrentAnimatorStateInfo(0).IsName("Run_Mirror");
        }
    }

    /// <summary>
    /// Holds the root-motion delta from the last OnAnimatorMove, or null when animation should not
    /// move the unit.
    /// </summary>
    Vector3? animatorDeltaPostion = null;
    /// <summary>
    /// Off by default, so root motion is ignored unless something enables it.
    /// </summary>
    public bool applyRootMotion = false;

    CharacterController _characterController = null;
    UnitOnAnimatorMove aniMove = null;

    public void OnAnimatorMove()
    {
        // The checks run in order, and any one of them clears the stored delta: a NoMove tag on
        // layer 0 or entangling; a NoMove tag on layer 1 when there are at least two layers; an
        // idle or run state or the Run parameter; applyRootMotion off; or a paused current level.
        // animator.deltaPosition is kept only when every check passes.
        var info = animator.GetCurrentAnimatorStateInfo(0);
        if (info.IsTag(ActionTagConst.NoMove) || entangling)
        {
	        animatorDeltaPostion = null;
            return;
        }
        if(animatorLayerNames.Count >= 2)
        {
            if (animator.GetCurrentAnimatorStateInfo(1).IsTag(ActionTagConst.NoMove))
            {
                animatorDeltaPostion = null;
                return;
            }
        }
		if (isIdle || isRun || animator.GetBool("Run"))
		{
			animatorDeltaPostion = null;
			return;
		}
        if (applyRootMotion == false)
        {
            animatorDeltaPostion = null;
            return;
        }
        if (LevelLoader.Instance.CurLevel != null && LevelLoader.Instance.CurLevel.IsPaused)
        {
            animatorDeltaPostion = null;
            return;
        }

         animatorDeltaPostion = animator.deltaPosition;
    }
    
    public GameObject hudPanelObj
    {
        get
        {
            // Null until a HudTarget exists and has built its panel object.
            return hudTarget == null ? null : hudTarget.hudObj;
        }
    }

    public void AddFloatingText(string text, int styleIndex)
    {
        if (hudTarget == null) return;
        var hudPanel = hudTarget.hudPanel;
        if (hudPanel == null) return;
        {
            hudPanel.AddFloatingText(text, styleIndex);
        }
    }

    public HudTarget hudTarget = null;
    

    /// <summary>
    /// Only valid after Start, because the controller is assigned there.
    /// </summary>
    public void InitCharacterController(float radius, Vector3 center)
    {
        _characterController.radius = radius;
        _characterController.center = center;
    }

    /// <summary>
    /// 获得高光
    /// </summary>
    public void AcquireHighLight()
    {
        // Reuses an existing PPEffectTarget, so repeated calls do not stack components.
        PPEffectTarget target = NGUITools.AddMissingComponent<PPEffectTarget>(gameObject);
        target.lifetime = -1;
        target.effectType = PPEffectTarget.EffectTypes.Highlight;
    }

    /// <summary>
    /// 清除后期效果
    /// </summary>
    public void ClearPPEffect()
    {
        PPEffectTarget target = gameObject.GetComponent<PPEffectTarget>();
        if (target != null)
        {
            target.lifetime = -1;
            // The component stays on the object and is only switched to no effect, so a later
            // AcquireHighLight reuses it.
            target.effectType = PPEffectTarget.EffectTypes.None;
        }
    }

    public void CallSpell(string stateName)
    {
        StartCoroutine(Casting(stateName));
    }

    IEnumerator Casting(string stateName)
    {
        // Cross-fades instantly on layer 0 from the start of the clip. The one-frame yield lets
        // the Animator enter the state before the loop tests it; without it, the loop could see
        // the old state and end at once.
        animator.CrossFade(stateName, 0f, 0, 0);
        yield return null;
        // Waits frame by frame until layer 0 leaves the state, then sends CastEnd with the state
        // name.
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
        {
            yield return null;
        }

        LuaSystem.Instance().CacheCall("BehaviourManager.CheckUnitMessage",
            new object[] { instanceId, "CastEnd", stateName });
    }

    public void CallAppear(string stateName)
    {
        StartCoroutine(Appearing(stateName));
    }

    IEnumerator Appearing(string stateName)
    {
        // Same pattern as Casting, but it reports AppearEnd with an empty parameter.
        animator.CrossFade(stateName, 0f);
        yield return null;
        while (animator.GetCurrentAnimatorStateInfo(0).IsName(stateName))
        {
            yield return null;
        }
        LuaSystem.Instance().CacheCall("BehaviourManager.CheckUnitMessage",
            new object[] { instanceId, "AppearEnd", string.Empty });
    }
    
    /// <summary>
    /// Returns false when there is no animator; layerindex defaults to the base layer.
    /// </summary>
    public bool IsCurrentAnimationName(string statename, int layerindex = 0)
    {
        if (animator == null)
        {
            return false;
        }

        if (animator.GetCurrentAnimatorStateInfo(layerindex).IsName(statename))
        {
            return true;
        }
        return false;
    }

    public void SetHudTargetHeight(float height)
    {
        if (hudTarget != null)
        {
            Vector3 offset = hudTarget.offset;
            // Only the height changes; the x and z of the offset are kept.
            offset.y = height;
            hudTarget.offset = offset;
        }
    }
}
