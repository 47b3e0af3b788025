// Stand-in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass). This player is a
// desktop one, so there is no Java side: a call logs and gives the default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        protected T NoJava<T>(string method)
        {
            Debug.LogWarning("AndroidJavaObject " + className + "." + method + ": no Java side on this platform");
            return default(T);
        }

        public void Call(string methodName, params object[] args) => NoJava<object>(methodName);
        public T Call<T>(string methodName, params object[] args) => NoJava<T>(methodName);
        public void CallStatic(string methodName, params object[] args) => NoJava<object>(methodName);
        public T CallStatic<T>(string methodName, params object[] args) => NoJava<T>(methodName);
        public T Get<T>(string fieldName) => NoJava<T>(fieldName);
        public T GetStatic<T>(string fieldName) => NoJava<T>(fieldName);
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
