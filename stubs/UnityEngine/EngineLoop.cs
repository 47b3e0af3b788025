// Stand-in for the Unity engine: the frame loop that the host drives with Step(deltaTime).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene frame by frame: Step advances time, loads any requested level, then calls
    /// Start, Update, OnAnimatorMove, due invokes, coroutines, LateUpdate, end-of-frame coroutines
    /// and due destroys, in that order. Awake, OnEnable and OnDisable come from activation, enable
    /// and component changes instead. The sets awoken, started and enabledCalled make each of these
    /// callbacks fire once per state change. A coroutine advances one step in a pass only when
    /// Ready accepts what it last yielded.
    /// </summary>
    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> p) { this.p = p; } public override bool keepWaiting => !p(); }
    public class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> p) { this.p = p; } public override bool keepWaiting => p(); }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only ever 0 or 1 in this stub, unlike Unity, which reports values in between
        /// while the operation runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal string MethodName;
        internal object Waiting;
        internal float WakeTime;
        internal bool Done;
    }

    /// <summary>
    /// The engine's main loop. The host calls Step once a frame: Start before a behaviour's first
    /// Update, then Update, the coroutines, LateUpdate and the pending destroys.
    /// </summary>
    public static class EngineLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        static readonly HashSet<Behaviour> enabledCalled = new HashSet<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static string pendingLevel;
        static int pendingLevelIndex = -1;

        class Invocation { public MonoBehaviour Owner; public string Method; public float Time; public float Repeat; }

        /// <summary>Called after a scene's objects are destroyed, so the host can put the new scene's objects in.</summary>
        public static event Action<string> SceneLoading;

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(o => !o.destroyed).ToArray();
        internal static void Register(GameObject go) => objects.Add(go);

        /// <summary>An instantiated tree joins the scene: every object registered, then Awake/OnEnable.</summary>
        internal static void Appeared(GameObject root)
        {
            foreach (GameObject g in root.Walk(true).ToList()) { g.isAsset = false; objects.Add(g); }
            if (root.activeInHierarchy) ActivationChanged(root, true);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is Behaviour b) { Awake(b); if (b.enabled) Enable(b); }
        }

        static void Awake(Behaviour b)
        {
            if (!awoken.Add(b)) return;
            Messages.Call(b, "Awake");
        }
        static void Enable(Behaviour b)
        {
            if (b.destroyed || !enabledCalled.Add(b)) return;
            Messages.Call(b, "OnEnable");
        }
        static void Disable(Behaviour b)
        {
            if (!enabledCalled.Remove(b)) return;
            // As in Unity, turning a behaviour off leaves its coroutines running; deactivating its object stops them.
            if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy) StopCoroutines(mb, c => true);
            Messages.Call(b, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (GameObject g in go.Walk(true).ToList())
            {
                if (g != go && !g.activeSelf_) continue;
                if (active && !g.activeInHierarchy) continue;
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.destroyed) continue;
                    if (active) { Awake(b); if (b.enabled && g.activeInHierarchy) Enable(b); }
                    else Disable(b);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (enabled) { Awake(b); Enable(b); } else Disable(b);
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            // No FixedUpdate is called anywhere in this loop, unlike Unity, which runs its
            // fixed-step callbacks before Update.
            Time.Advance(deltaTime);
            LoadPendingLevel();
            foreach (Behaviour b in LiveBehaviours())
                if (!started.Contains(b) && b.isActiveAndEnabled && awoken.Contains(b))
                {
                    started.Add(b);
                    Messages.Call(b, "Start");
                }
            foreach (Behaviour b in LiveBehaviours()) if (b.isActiveAndEnabled && started.Contains(b)) Messages.Call(b, "Update");
            // The animation step: each animator's object gets its root motion callback.
            foreach (Behaviour b in LiveBehaviours()) if (b is Animator && b.isActiveAndEnabled) b.gameObject.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in LiveBehaviours()) if (b.isActiveAndEnabled && started.Contains(b)) Messages.Call(b, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
        }

        /// <summary>Steps frames until the condition holds or maxSeconds of real time have passed; a frame lasts at least a millisecond, so network replies come in.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds, float deltaTime = 1f / 30f)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed.TotalSeconds >= maxSeconds) return false;
                Step(deltaTime);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b && !b.destroyed) list.Add(b);
            return list;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            var co = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            if (!owner.isActiveAndEnabled && !(owner.gameObject != null && owner.gameObject.activeInHierarchy))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.Done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.Done) return;
            bool more;
            try { more = co.Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { Finish(co); return; }
            object y = co.Routine.Current;
            co.Waiting = y;
            if (y is WaitForSeconds w) co.WakeTime = Time.time + w.seconds;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) co.Waiting = StartCoroutine(co.Owner, nested, null);
        }

        static void Finish(Coroutine co)
        {
            co.Done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            switch (co.Waiting)
            {
                case null: return !endOfFrame;
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= co.WakeTime;
                case Coroutine c: return c.Done;
                case AsyncOperation op: return op.isDone;
                case WWW www: return www.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                // Anything else, WaitForFixedUpdate included, resumes like null in the next
                // ordinary coroutine pass, because this loop has no fixed step, unlike Unity,
                // which resumes it after the physics update.
                default: return !endOfFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Done) continue;
                if (co.Owner.destroyed || co.Owner.gameObject == null || co.Owner.gameObject.destroyed) { Finish(co); continue; }
                if (!co.Owner.gameObject.activeInHierarchy) continue;
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines.Where(c => c.Owner == (object)owner && which(c)).ToArray()) Finish(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add(new Invocation { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));
        internal static bool IsInvoking(MonoBehaviour owner, string method) => invokes.Any(i => i.Owner == (object)owner && (method == null || i.Method == method));
        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.Owner.destroyed) { invokes.Remove(i); continue; }
                if (Time.time < i.Time || !i.Owner.isActiveAndEnabled) continue;
                if (i.Repeat > 0) i.Time += i.Repeat; else invokes.Remove(i);
                Messages.Call(i.Owner, i.Method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (!destroys.Any(d => ReferenceEquals(d.obj, obj) && d.time <= Time.time + t)) destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.time > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray().Reverse()) if (!(c is Transform)) DestroyNow(c);
                go.transform.SetParentRaw(null);
                go.transform.destroyed = true;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is Behaviour b)
                {
                    if (c.gameObject.InScene && c.gameObject.activeInHierarchy) Disable(b);
                    if (awoken.Contains(b)) Messages.Call(b, "OnDestroy");
                    awoken.Remove(b); started.Remove(b);
                    if (b is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void RequestLevel(string name, int index) { pendingLevel = name; pendingLevelIndex = index; }

        /// <summary>Loads a requested scene: destroys what is not kept, lets the host put the scene in, then OnLevelWasLoaded.</summary>
        static void LoadPendingLevel()
        {
            if (pendingLevel == null) return;
            string level = pendingLevel; int index = pendingLevelIndex;
            pendingLevel = null;
            foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keepOnLoad && (o.hideFlags & HideFlags.DontSave) == 0 && !o.destroyed).ToArray()) DestroyNow(g);
            // What their OnDestroy destroys goes with them (a HUD panel kept under the UI root).
            RunDestroys();
            Application.SetLoadedLevel(level, index);
            SceneLoading?.Invoke(level);
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour b && b.enabled) Messages.Call(b, "OnLevelWasLoaded", Application.loadedLevel, true);
            Application.LevelLoaded();
        }

        /// <summary>Destroys every object and forgets all state: a new run of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); destroys.Clear(); invokes.Clear();
            awoken.Clear(); started.Clear(); enabledCalled.Clear();
            pendingLevel = null;
        }
    }
}
