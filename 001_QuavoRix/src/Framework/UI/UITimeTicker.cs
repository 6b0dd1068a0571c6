using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A clock on its Text (the one of the same object by default): the time left until the clock's time (countdown, never
/// below 0) or the time gone since it. diff is that span.
/// </summary>
public class UITimeTicker : MonoBehaviour
{
    public Text text;
    public bool countdown = true;
    public TimespanToStringFormater formater;

    DateTime time = DateTime.Now;

    public TimeSpan diff { get { return countdown ? time - DateTime.Now : DateTime.Now - time; } }

    public void StartClock(DateTime time) {
        this.time = time;
        Update();
    }

    void Update() {
        TimeSpan d = diff;
        if (d < TimeSpan.Zero)
            d = TimeSpan.Zero;
        if (text == null)
            text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
        text.text = formater != null ? formater.GetString(d) : string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(d.TotalHours), d.Minutes, d.Seconds);
    }
}
