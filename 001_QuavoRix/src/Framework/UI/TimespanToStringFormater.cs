using System;
using UnityEngine;

/// <summary>
/// Turns a time span into the text a clock or date label shows; subclasses give other forms.
/// </summary>
public class TimespanToStringFormater : MonoBehaviour
{
    public virtual string GetString(TimeSpan timeSpan) {
        return string.Format("{0:00}:{1:00}:{2:00}", Math.Floor(timeSpan.TotalHours), timeSpan.Minutes, timeSpan.Seconds);
    }
}
