using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A colour given as hex text: RRGGBB or RRGGBBAA, with or without '#'.
/// </summary>
[Serializable]
public class HexColor
{
    public Color color;

    public HexColor(string hex)
    {
        hex = hex.TrimStart('#');
        uint v = uint.Parse(hex, NumberStyles.HexNumber);
        if (hex.Length <= 6)
            v = (v << 8) | 0xFF;
        color = new Color((v >> 24 & 0xFF) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
    }
}
