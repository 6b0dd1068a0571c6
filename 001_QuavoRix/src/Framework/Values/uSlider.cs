/*
 * Reads a Slider's position as a fraction of its range, optionally snapped to steps, and forwards
 * each move of the slider to subscribers.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// A slider's position from 0 to 1, in steps of 1/maxDecimal when maxDecimal is above 0.
/// OnValueChange is raised when the slider moves.
/// </summary>
[Serializable]
public class uSlider
{
    public Slider targetSlider;
    public double maxDecimal;

    [NonSerialized]
    Action onValueChange;
    [NonSerialized]
    bool listening;

    public event Action OnValueChange {
        add {
            // The Slider is hooked once, at the first subscription made while targetSlider is set.
            if (!listening && targetSlider != null) {
                targetSlider.onValueChanged.AddListener(SliderMoved);
                listening = true;
            }
            onValueChange += value;
        }
        remove { onValueChange -= value; }
    }

    public double Value {
        get {
            if (targetSlider == null || targetSlider.maxValue <= targetSlider.minValue) return 0;
            double v = (targetSlider.value - targetSlider.minValue) / (targetSlider.maxValue - targetSlider.minValue);
            // Example: min 0, max 10, value 3.7 gives 0.37; with maxDecimal 4 it becomes
            // Math.Round(1.48) / 4 = 0.25.
            return maxDecimal > 0 ? Math.Round(v * maxDecimal) / maxDecimal : v;
        }
    }

    public void Reset() {
        if (targetSlider != null) targetSlider.value = targetSlider.minValue;
    }

    void SliderMoved(float v) {
        if (onValueChange != null) onValueChange();
    }
}
