/*
 * Keeps one component per key on a single hidden GameObject that persists across scene loads, and
 * hands each one out as a lazily created singleton. The key is the given object name, or the
 * type's full name if no name is given. A destroyed component compares equal to null in Unity, so
 * its entry is dropped and a fresh component is added.
 */
using UnityEngine;
using System.Collections.Generic;


public abstract class MonoInstancePool
{
    //单例模式管理需要该gameobject必须在切场景级别中都存在的实例，建议作为某些工具类
    //单例模式在对象释放和使用上无法管理
    //似乎 DontDestroyOnLoad的对象回自动释放
    static GameObject current = null;


    public static T GetInstance<T>(string sGameObjectName = null) where T : Component
    {
        string key = null;

        if (sGameObjectName != null)
        {
            key = sGameObjectName;
        }
        else
        {
            key = typeof(T).FullName;
        }

        //主角换装，4个Equip组件老实例还在实例池里面，获取的时候没有检查判空，要注意
        if (sInstancePool.ContainsKey(key) && sInstancePool[key] == null)
        {
            sInstancePool.Remove(key);
        }
        if (sInstancePool.ContainsKey(key) == false)
        {
            if (current == null)
            {
                current = new GameObject("__MonoInstancePool");
                current.hideFlags = HideFlags.HideAndDontSave;
                GameObject.DontDestroyOnLoad(current);
            }


            //AddComponent 必须确保该g组件类型在该对象新增时Awake函数是没有任何联系的，否则会引发循环实例化异常
            sInstancePool.Add(key, current.AddComponent<T>());
        }

        return sInstancePool[key] as T;
    }

    /// <summary>
    /// Shared by all types. If two types are requested under the same name, the "as T" cast returns
    /// null for the one not stored.
    /// </summary>
    static Dictionary<string, Component> sInstancePool = new Dictionary<string, Component>();
}
