using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the bound values: holds a value, shows it on its widgets each time it is set, and tells
/// listeners when it changes (setting the value it already holds raises nothing).
/// </summary>
[Serializable]
public abstract class uValue<T>
{
    public event Action ValueChanged;
    public event Action<T> ValueChangedTo;

    [SerializeField]
    protected T m_value;

    public T Value {
        get { return m_value; }
        set {
            bool changed = !EqualityComparer<T>.Default.Equals(m_value, value);
            m_value = value;
            Show();
            if (changed) {
                if (ValueChanged != null) ValueChanged();
                if (ValueChangedTo != null) ValueChangedTo(m_value);
            }
        }
    }

    public void SetValue(T v) {
        Value = v;
    }

    protected abstract void Show();

    protected static void ShowText(Text[] texts, TextMeshProUGUI[] tmpTexts, string s) {
        if (texts != null)
            foreach (var t in texts)
                if (t != null) t.text = s;
        if (tmpTexts != null)
            foreach (var t in tmpTexts)
                if (t != null) t.text = s;
    }
}
