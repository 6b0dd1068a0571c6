using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A set of named colors.
/// </summary>
public class ColorCollection : MonoBehaviour
{
    [Serializable]
    public class NamedColor
    {
        public string name;
        public Color color;
    }

    public List<NamedColor> colors = new List<NamedColor>();

    /// <summary>
    /// The color named key, or white when there is none.
    /// </summary>
    public Color GetColor(string key, StringComparison comparison) {
        var c = colors.Find(x => string.Equals(x.name, key, comparison));
        return c != null ? c.color : Color.white;
    }
}
