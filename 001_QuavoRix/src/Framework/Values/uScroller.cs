using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number text that counts from the number it shows to the one given, over duration seconds of game time.
/// </summary>
[Serializable]
public class uScroller
{
    public Text text;
    public float duration = 0.5f;
    public string format = "#,0.##";

    [NonSerialized]
    double shown;
    [NonSerialized]
    Coroutine animation;

    public void MoveTo(double target) {
        RemoveAnimations();
        animation = DelayedRunner.instance.StartCoroutine(Move(shown, target));
    }

    public void RemoveAnimations() {
        if (animation != null) DelayedRunner.instance.StopCoroutine(animation);
        animation = null;
    }

    IEnumerator Move(double from, double to) {
        for (float t = 0; t < duration; t += Time.deltaTime) {
            Show(from + (to - from) * t / duration);
            yield return null;
        }
        Show(to);
        animation = null;
    }

    void Show(double v) {
        shown = v;
        if (text != null) text.text = v.ToString(format, CultureInfo.InvariantCulture);
    }
}
