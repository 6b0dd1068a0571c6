using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls textComp through the numbers between two values in a number of steps over a time, in
/// game time, ending on the new value (after prefix).
/// </summary>
public class TextEffectScroll : MonoBehaviour
{
    public Text textComp;
    public string prefix = string.Empty;

    public void Begin(int from, int to, int steps, float duration, bool scrollUp) {
        Begin((double)from, to, steps, duration, scrollUp);
    }

    public void Begin(double from, double to, int steps, float duration, bool scrollUp) {
        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
            StartCoroutine(Scroll(from, to, steps, duration));
        else
            textComp.text = prefix + to;
    }

    IEnumerator Scroll(double from, double to, int steps, float duration) {
        for (int i = 1; i < steps; i++) {
            textComp.text = prefix + System.Math.Round(from + (to - from) * i / steps);
            yield return new WaitForSeconds(duration / steps);
        }
        textComp.text = prefix + to;
    }
}
