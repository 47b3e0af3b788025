using System.Collections.Generic;
using UnityEngine;

namespace Galaxy
{
    /// <summary>
    /// Behaviours registered with a method name; Emit sends that message with the argument to each
    /// one still alive and forgets the destroyed ones.
    /// </summary>
    public class MonoMessageObserver
    {
        private class Observer
        {
            public MonoBehaviour script;
            public string method;
        }

        private readonly List<Observer> observers = new List<Observer>();

        /// <summary>
        /// Registering the same behaviour and method again does nothing.
        /// </summary>
        public void Regist(MonoBehaviour script, string method)
        {
            if (script == null || string.IsNullOrEmpty(method))
                return;
            foreach (Observer observer in observers)
            {
                if (observer.script == script && observer.method == method)
                    return;
            }
            observers.Add(new Observer { script = script, method = method });
        }

        public void Emit(object arg)
        {
            observers.RemoveAll(o => o.script == null);
            foreach (Observer observer in observers.ToArray())
            {
                if (observer.script != null)
                    observer.script.SendMessage(observer.method, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
