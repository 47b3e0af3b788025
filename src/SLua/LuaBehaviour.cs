using UnityEngine;

namespace SLua
{
    /// <summary>
    /// A behaviour driven from Lua: on start it joins Lua's BehaviourManager under its instance id,
    /// by which its events are reported, and leaves it when destroyed.
    /// </summary>
    public class LuaBehaviour : MonoBehaviour
    {
        public int instanceId { get; private set; }

        protected virtual void Awake()
        {
            instanceId = GetInstanceID();
        }

        protected virtual void Start()
        {
            LuaSystem.Instance().CacheCall("BehaviourManager.OnStart", instanceId, this);
        }

        protected virtual void OnDestroy()
        {
            LuaSystem.Instance().CacheCall("BehaviourManager.OnDestroy", instanceId);
        }
    }
}
