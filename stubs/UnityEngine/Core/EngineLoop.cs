// Stand-in for the Unity engine (UnityEngine): the frame loop that the host and the tests drive (not a Unity API).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class InvokeEntry { public MonoBehaviour owner; public string name; public double time; public float rate; }
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
        internal static bool inFrame;
        internal static string pendingScene;

        public static bool quitRequested;
        public static Action<string> sceneLoader;
        public static Action<string> urlOpener;   // what the OS does with Application.OpenURL (the host's business)
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed).ToArray();

        internal static void Register(GameObject g) => objects.Add(g);
        public static void PressKey(KeyCode key) => keysNext.Add(key);

        public static void Step(float deltaTime = 1f / 30f)
        {
            inFrame = true;
            Time.Advance(deltaTime);
            keysNow.Clear(); keysNow.UnionWith(keysNext); keysNext.Clear();
            for (int n = 0; n < 100; n++)
            {
                var pending = behaviours.Where(b => b.onEnabled && !b.started).ToArray();
                if (pending.Length == 0) break;
                foreach (var b in pending) if (b.onEnabled && !b.started) { b.started = true; b.CallMethod("Start"); }
            }
            var live = behaviours.ToArray();
            if (Time.frameCount == 1) foreach (var b in live) if (b.onEnabled) b.CallMethod("OnApplicationFocus", true, 1);
            // FixedUpdate runs exactly once per Step here, whatever deltaTime is, unlike Unity,
            // which runs it zero or more times per frame at the fixed timestep.
            foreach (var b in live) if (b.onEnabled && b.started) b.CallMethod("FixedUpdate");
            foreach (var b in live) if (b.onEnabled && b.started) b.CallMethod("Update");
            foreach (var c in coroutines.ToArray()) if (c.Ready()) c.Advance();
            foreach (var i in invokes.ToArray())
            {
                if (i.time > Time.timeD + 1e-6 || !invokes.Contains(i)) continue;
                if (i.owner.destroyed) { invokes.Remove(i); continue; }
                if (i.rate < 0) invokes.Remove(i); else i.time += Math.Max(i.rate, 1e-4);
                i.owner.CallMethod(i.name);
            }
            foreach (var b in live) if (b.onEnabled && b.started) b.CallMethod("LateUpdate");
            foreach (var c in coroutines.ToArray()) if (c.endOfFrame) { c.endOfFrame = false; c.Advance(); }
            foreach (var d in destroys.ToArray()) if (d.time <= Time.timeD + 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
            keysNow.Clear();
            inFrame = false;
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; SceneManagement.SceneManager.LoadNow(s); }
        }

        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            double end = Time.realtimeD + seconds - 1e-6;
            while (Time.realtimeD < end && !quitRequested) Step(deltaTime);
        }

        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 30f)
        {
            double end = Time.realtimeD + maxSeconds - 1e-6;
            while (!condition())
            {
                if (Time.realtimeD >= end || quitRequested) return false;
                Step(deltaTime);
            }
            return true;
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            keysNext.Clear(); keysNow.Clear();
            quitRequested = false; pendingScene = null; inFrame = false;
            Time.ResetTime();
            SceneManagement.SceneManager.activeName = "";
        }

        internal static void DestroyLater(Object obj, float t) => destroys.Add((obj, Time.timeD + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            switch (obj)
            {
                case GameObject g:
                    foreach (var c in g.transform.children.ToArray()) DestroyNow(c.go);
                    foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                    g.transform.parentT?.children.Remove(g.transform);
                    g.transform.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                    break;
                case Transform _: Debug.LogError("Can't destroy Transform component."); return;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        if (b.onEnabled) { b.onEnabled = false; b.CallMethod("OnDisable"); }
                        StopCoroutines(b, null);
                        invokes.RemoveAll(i => i.owner == (object)b);
                        if (b.awoken) b.CallMethod("OnDestroy");
                        behaviours.Remove(b);
                    }
                    c.destroyed = true;
                    c.go?.components.Remove(c);
                    break;
                default: obj.destroyed = true; break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner && (match == null || match(c))) { c.done = true; coroutines.Remove(c); }
        }

        internal static void QuitNow()
        {
            if (quitRequested) return;
            quitRequested = true;
            foreach (var b in behaviours.ToArray()) if (b.awoken && !b.destroyed) b.CallMethod("OnApplicationQuit");
        }
    }
}
