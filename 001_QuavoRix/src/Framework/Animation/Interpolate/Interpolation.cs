using System;
using System.Collections;
using UnityEngine;

namespace Interpolate
{
    /// <summary>
    /// One value moving from its start to its end over a time in game time, from the moment it is
    /// made until it ends (exactly at the end value, then the callback) or is stopped.
    /// </summary>
    public abstract class Interpolation
    {
        class Runner : MonoBehaviour { }

        static Runner runner;
        Coroutine coroutine;

        protected abstract UnityEngine.Object target { get; }

        /// <summary>Sets the value at t (0 = start, 1 = end).</summary>
        protected abstract void Apply(float t);

        protected void Begin(float duration, Action callback) {
            if (runner == null) {
                var go = new GameObject("Interpolate");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            coroutine = runner.StartCoroutine(Run(duration, callback));
        }

        IEnumerator Run(float duration, Action callback) {
            float start = Time.time;
            while (target != null) {
                float t = duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
                Apply(t);
                if (t >= 1) {
                    if (callback != null) callback();
                    yield break;
                }
                yield return null;
            }
        }

        public void Stop() {
            if (runner != null && coroutine != null) runner.StopCoroutine(coroutine);
        }
    }
}
