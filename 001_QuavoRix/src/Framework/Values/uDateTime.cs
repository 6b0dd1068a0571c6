using System;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A date shown with its format on its texts. stringValue takes the server's GMT text: it is kept as
/// given and Value becomes its local time; empty or unreadable text shows nothing.
/// </summary>
[Serializable]
public class uDateTime : uValue<DateTime>
{
    public string format = GameStatics.dateTimeFormat;
    public Text[] texts;
    public TextMeshProUGUI[] tmpTexts;
    [SerializeField]
    string m_stringValue;

    public string stringValue {
        get { return m_stringValue; }
        set {
            m_stringValue = value;
            DateTime d = DateTime.MinValue;
            try {
                if (!string.IsNullOrEmpty(value)) d = DateTimeExt.ParseGMTToLocal(value);
            } catch (FormatException) { }
            Value = d;
        }
    }

    protected override void Show() {
        ShowText(texts, tmpTexts, m_value == DateTime.MinValue ? string.Empty : m_value.ToString(string.IsNullOrEmpty(format) ? GameStatics.dateTimeFormat : format, CultureInfo.InvariantCulture));
    }
}
