using System;
using UnityEngine;

/// <summary>
/// A flag shown by activating its onTrue objects and deactivating its onFalse objects, or the reverse.
/// </summary>
[Serializable]
public class uBool : uValue<bool>
{
    public GameObject[] onTrue;
    public GameObject[] onFalse;

    protected override void Show() {
        Activate(onTrue, m_value);
        Activate(onFalse, !m_value);
    }

    static void Activate(GameObject[] objects, bool active) {
        if (objects != null)
            foreach (var o in objects)
                if (o != null) o.SetActive(active);
    }
}
