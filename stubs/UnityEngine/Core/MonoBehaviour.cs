// Stand-in for the Unity engine (UnityEngine): MonoBehaviour life cycle (by method name), coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs life-cycle messages by reflected method name, cached per type, name and parameter
    /// count, and drives coroutines as stacks of enumerators registered in EngineLoop, with Advance
    /// running each one to its next yield and Ready telling whether that wait has ended; Invoke
    /// entries are queued in EngineLoop with an absolute Time.timeD deadline.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, onEnabled, started;

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args = 0)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        // Calls a message method by name (any visibility), as Unity does; its exceptions are logged.
        internal object CallMethod(string name, object arg = null, int args = 0)
        {
            var m = FindMethod(GetType(), name, args);
            if (m == null) return null;
            try
            {
                var r = m.Invoke(this, args == 0 ? null : new[] { arg });
                if (r is IEnumerator e && name == "Start") StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
            return null;
        }

        internal void Refresh()
        {
            if (destroyed || go == null) return;
            bool active = go.activeInHierarchy;
            if (active && !awoken) { awoken = true; CallMethod("Awake"); }
            bool want = !destroyed && go.activeInHierarchy && enabled;
            if (want != onEnabled) { onEnabled = want; CallMethod(want ? "OnEnable" : "OnDisable"); }
            if (!go.activeInHierarchy) EngineLoop.StopCoroutines(this, null);
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = FindMethod(GetType(), methodName, 1) ?? FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Start((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, methodName);
            EngineLoop.coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, null);

        public void Invoke(string methodName, float time) => EngineLoop.invokes.Add(new EngineLoop.InvokeEntry { owner = this, name = methodName, time = Time.timeD + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.invokes.Add(new EngineLoop.InvokeEntry { owner = this, name = methodName, time = Time.timeD + time, rate = repeatRate });
        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName);
        public bool IsInvoking() => EngineLoop.invokes.Any(i => i.owner == (object)this);
        public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(i => i.owner == (object)this && i.name == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Yielding this falls to the default case in Coroutine.Advance, so the coroutine resumes on
    /// the next frame rather than after the next fixed update as in Unity.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.realtimeD + time; }
        public override bool keepWaiting => Time.realtimeD < until - 1e-6;
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        object waitFor;
        double resumeTime = -1;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; root = routine; this.methodName = methodName; stack.Push(routine);
        }

        internal bool Ready()
        {
            if (done || endOfFrame) return false;
            switch (waitFor)
            {
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
            }
            return Time.frameCount >= resumeFrame && Time.timeD >= resumeTime - 1e-6;
        }

        internal void Advance()
        {
            waitFor = null; resumeTime = -1; endOfFrame = false;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, owner); done = true; break; }
                if (done) break;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                var y = top.Current;
                resumeFrame = Time.frameCount + 1;
                switch (y)
                {
                    case WaitForSeconds w: resumeTime = Time.timeD + w.seconds; return;
                    case WaitForEndOfFrame _: endOfFrame = true; return;
                    case Coroutine _: case CustomYieldInstruction _: case AsyncOperation _: waitFor = y; return;
                    case IEnumerator e: stack.Push(e); continue;
                    default: return;
                }
            }
            EngineLoop.coroutines.Remove(this);
        }
    }
}
