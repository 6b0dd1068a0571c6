using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolls textComp through the numbers between two values in a number of steps over a time, in
/// game time, ending on the new value.
/// </summary>
public class TextEffectScroll : MonoBehaviour
{
    public Text textComp;

    public void Begin(int from, int to, int steps, float duration, bool scrollUp) {
        StopAllCoroutines();
        if (gameObject.activeInHierarchy)
            StartCoroutine(Scroll(from, to, steps, duration));
        else
            textComp.text = to.ToString();
    }

    IEnumerator Scroll(int from, int to, int steps, float duration) {
        for (int i = 1; i < steps; i++) {
            textComp.text = Mathf.RoundToInt(Mathf.Lerp(from, to, (float)i / steps)).ToString();
            yield return new WaitForSeconds(duration / steps);
        }
        textComp.text = to.ToString();
    }
}
