using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// A text value shown on its Text and TextMeshPro widgets.
/// </summary>
[Serializable]
public class uString : uValue<string>
{
    public Text[] texts;
    public TextMeshProUGUI[] tmpTexts;

    protected override void Show() {
        ShowText(texts, tmpTexts, m_value);
    }
}
