using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An on/off switch over the Toggle of the same object (one is added when missing). Turning it on
/// raises SwitchedOn, off SwitchedOff; in a UISwitchGroup the other switches go off.
/// </summary>
public class UISwitch : MonoBehaviour
{
    public event Action SwitchedOn;
    public event Action SwitchedOff;

    Toggle m_toggle;

    public Toggle toggle {
        get {
            if (m_toggle == null) {
                m_toggle = GetComponent<Toggle>();
                if (m_toggle == null)
                    m_toggle = gameObject.AddComponent<Toggle>();
                m_toggle.onValueChanged.AddListener(Switched);
            }
            return m_toggle;
        }
    }

    public bool isOn { get { return toggle.isOn; } }

    void Awake() {
        var t = toggle;
    }

    /// <summary>
    /// Raises the event of the value even when it does not change.
    /// </summary>
    public void Set(bool on) {
        if (toggle.isOn != on)
            toggle.isOn = on;
        else
            Switched(on);
    }

    void Switched(bool on) {
        if (on) {
            var group = GetComponentInParent<UISwitchGroup>();
            if (group != null)
                group.TurnOthersOff(this);
            if (SwitchedOn != null) SwitchedOn();
        } else if (SwitchedOff != null) {
            SwitchedOff();
        }
    }
}
