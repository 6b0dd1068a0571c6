using UnityEngine;

/// <summary>
/// The switches under this object, of which one is on at a time.
/// </summary>
public class UISwitchGroup : MonoBehaviour
{
    public UISwitch GetSelectedSwitch() {
        foreach (var sw in GetComponentsInChildren<UISwitch>(true))
            if (sw.isOn)
                return sw;
        return null;
    }

    internal void TurnOthersOff(UISwitch on) {
        foreach (var sw in GetComponentsInChildren<UISwitch>(true))
            if (sw != on && sw.isOn)
                sw.Set(false);
    }
}
