using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A colour given to its graphics.
/// </summary>
[Serializable]
public class uColor : uValue<Color>
{
    public Graphic[] graphics;

    protected override void Show() {
        if (graphics != null)
            foreach (var g in graphics)
                if (g != null) g.color = m_value;
    }
}
