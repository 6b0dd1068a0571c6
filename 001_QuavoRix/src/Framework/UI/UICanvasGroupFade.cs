using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a CanvasGroup's alpha from one value to another over a time, in game time, from the
/// moment it is made until it ends or is stopped.
/// </summary>
public class UICanvasGroupFade
{
    class Runner : MonoBehaviour { }

    static Runner runner;
    Coroutine coroutine;

    public UICanvasGroupFade(CanvasGroup cg, float from, float to, float duration) {
        if (runner == null) {
            var go = new GameObject("UICanvasGroupFade");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        coroutine = runner.StartCoroutine(Fade(cg, from, to, duration));
    }

    IEnumerator Fade(CanvasGroup cg, float from, float to, float duration) {
        float start = Time.time;
        float t = 0;
        while (t < 1 && cg != null) {
            t = duration > 0 ? Mathf.Clamp01((Time.time - start) / duration) : 1;
            cg.alpha = Mathf.Lerp(from, to, t);
            if (t < 1)
                yield return null;
        }
    }

    public void Stop() {
        if (runner != null)
            runner.StopCoroutine(coroutine);
    }
}
