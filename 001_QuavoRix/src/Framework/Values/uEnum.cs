using System;
using System.Collections.Generic;

/// <summary>
/// An enum value that shows the objects of the conditions holding it and hides the others.
/// SetValue reads the enum's name from text (case and spaces ignored); unknown text gives the
/// enum's default.
/// </summary>
[Serializable]
public class uEnum<TEnum, TCond> where TEnum : struct where TCond : uEnumCond<TEnum>
{
    public TCond[] conditions;
    [UnityEngine.SerializeField]
    TEnum m_value;

    public TEnum value {
        get { return m_value; }
        set {
            m_value = value;
            if (conditions == null) return;
            Show(false);
            Show(true);
        }
    }

    // Hides the other conditions' objects first, so an object listed under two values stays shown.
    void Show(bool matching) {
        foreach (var c in conditions)
            if (c != null && c.objects != null && EqualityComparer<TEnum>.Default.Equals(c.value, m_value) == matching)
                foreach (var o in c.objects)
                    if (o != null) o.SetActive(matching);
    }

    public TEnum Value {
        get { return value; }
        set { this.value = value; }
    }

    public virtual void SetValue(string s) {
        TEnum v;
        value = Enum.TryParse((s ?? string.Empty).Replace(" ", string.Empty), true, out v) ? v : default(TEnum);
    }
}
