using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts textComp from one amount up (or down) to another over a time, in game time.
/// </summary>
public class TextEffectIncrement : MonoBehaviour
{
    public Text textComp;

    double from, to;
    float startTime, duration;
    bool running;

    public void Begin(double from, double to, float duration) {
        this.from = from;
        this.to = to;
        this.duration = duration;
        startTime = Time.time;
        running = true;
        Update();
    }

    void Update() {
        if (!running)
            return;
        float t = duration > 0 ? Mathf.Clamp01((Time.time - startTime) / duration) : 1;
        running = t < 1;
        textComp.text = (running ? from + (to - from) * t : to).ToFormattedString();
    }
}
