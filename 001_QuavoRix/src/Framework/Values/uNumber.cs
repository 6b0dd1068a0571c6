using System;
using System.Globalization;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// A number shown with its format (a .NET numeric format, "#,0.##" when empty) on its texts, and
/// handed to its number components.
/// </summary>
[Serializable]
public class uNumber : uValue<double>
{
    public string format = "#,0.##";
    public Text[] texts;
    public TextMeshProUGUI[] tmpTexts;
    public uNumberComponent[] components;

    public int ValueAsInt { get { return (int)m_value; } }

    protected override void Show() {
        if (components != null)
            foreach (var c in components)
                if (c != null) c.Handle(ref m_value);
        ShowText(texts, tmpTexts, m_value.ToString(string.IsNullOrEmpty(format) ? "#,0.##" : format, CultureInfo.InvariantCulture));
    }
}
