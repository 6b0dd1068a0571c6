using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts down from startFrom to 0, one step a second of game time, each time it is enabled, and
/// shows the count in text.
/// </summary>
public class Looper : MonoBehaviour
{
    public int startFrom;
    public Text text;

    void OnEnable() {
        StartCoroutine(Loop());
    }

    IEnumerator Loop() {
        for (int i = startFrom; i >= 0; i--) {
            if (text != null) text.text = i.ToString();
            if (i > 0) yield return new WaitForSeconds(1f);
        }
    }
}
