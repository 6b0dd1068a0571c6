using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs its Slider (the one of the same object by default) down from 1 to 0 over the time from start to end, in game
/// time.
/// </summary>
public class DateTimeSlider : MonoBehaviour
{
    public Slider slider;

    float startTime, duration;

    public void UpdateValues(DateTime end, DateTime start) {
        startTime = Time.time;
        duration = (float)(end - start).TotalSeconds;
        Update();
    }

    void Update() {
        if (slider == null)
            slider = GetComponent<Slider>() ?? gameObject.AddComponent<Slider>();
        slider.value = duration > 0 ? Mathf.Clamp01(1 - (Time.time - startTime) / duration) : 0;
    }
}
