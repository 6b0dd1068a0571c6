using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a GMT date string on its Text (the one of the same object by default): as local time, or, with a formater, as
/// the time gone since then. Text that is no date is shown as it is.
/// </summary>
public class DateTimeText : MonoBehaviour
{
    public Text text;
    public TimespanToStringFormater formater;

    string m_gmtString;

    public string gmtString {
        get { return m_gmtString; }
        set {
            m_gmtString = value;
            string s = value;
            try {
                DateTime local = DateTimeExt.ParseGMTToLocal(value);
                s = formater != null ? formater.GetString(DateTime.Now - local) : local.ToString(GameStatics.dateTimeFormat);
            } catch { }
            if (text == null)
                text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            text.text = s;
        }
    }
}
