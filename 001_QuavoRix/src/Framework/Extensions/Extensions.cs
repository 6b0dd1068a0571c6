using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Helpers on strings, numbers and scene objects. Numbers are read and written in the invariant
/// culture; a text that does not parse gives the default asked for.
/// </summary>
public static class Extensions
{
    public static double ParseToDouble(this string s, double def = 0) {
        double d;
        return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : def;
    }

    public static double[] ParseToDouble(this string[] s, double def = 0) {
        return s == null ? new double[0] : s.Select(x => x.ParseToDouble(def)).ToArray();
    }

    public static int ParseToInt(this string s, int def = 0) {
        int i;
        return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : def;
    }

    public static string[] SplitToStringArray(this string s, char sep = ',') {
        return string.IsNullOrEmpty(s) ? new string[0] : s.Split(sep);
    }

    public static double[] SplitToDoubleArray(this string s, double def = 0, char sep = ',') {
        return s.SplitToStringArray(sep).ParseToDouble(def);
    }

    public static int[] SplitToIntArray(this string s, int def = 0, char sep = ',') {
        return s.SplitToStringArray(sep).Select(x => x.ParseToInt(def)).ToArray();
    }

    /// <summary>Wraps the text in a rich text colour tag, e.g. &lt;color=#FF0000&gt;text&lt;/color&gt;.</summary>
    public static string WithColorTag(this string s, Color color) {
        return string.Format("<color=#{0:X2}{1:X2}{2:X2}>{3}</color>", Channel(color.r), Channel(color.g), Channel(color.b), s);
    }

    static int Channel(float c) { return Mathf.Clamp(Mathf.RoundToInt(c * 255f), 0, 255); }

    /// <summary>
    /// Amount text: thousands separated when separators, up to two decimals when decimals, after
    /// the prefix (e.g. the currency sign) when one is given.
    /// </summary>
    public static string ToFormattedString(this double d, bool separators = true, bool decimals = true, string prefix = null) {
        string s = d.ToString((separators ? "#,0" : "0") + (decimals ? ".##" : ""), CultureInfo.InvariantCulture);
        return string.IsNullOrEmpty(prefix) ? s : prefix + " " + s;
    }

    /// <summary>Grouped digits with up to two decimals, written with the given number format (e.g. NumberFormats.Korean).</summary>
    public static string ToAmountString(this double d, NumberFormatInfo format) {
        return d.ToString("#,0.##", format);
    }

    public static bool IsInBetween(this double d, double min, double max) {
        return d >= min && d <= max;
    }

    public static string RemoveHTMLTags(this string s) {
        return string.IsNullOrEmpty(s) ? string.Empty : Regex.Replace(s, "<.*?>", string.Empty);
    }

    public static bool IsNullOrEmpty(this string s) { return string.IsNullOrEmpty(s); }

    public static bool IsNotEmpty(this string s) { return !string.IsNullOrEmpty(s); }

    public static void SetActiveCollection(GameObject[] objects, bool active) {
        objects.SetActive(active);
    }

    public static void SetActive(this GameObject[] objects, bool active) {
        if (objects == null) return;
        foreach (GameObject o in objects)
            if (o != null) o.SetActive(active);
    }

    /// <summary>A copy of the object under parent, keeping its local position, rotation and scale.</summary>
    public static Transform Duplicate(this Transform t, Transform parent) {
        return UnityEngine.Object.Instantiate(t, parent, false);
    }

    public static void ClearChildren(this Transform t) {
        for (int i = t.childCount - 1; i >= 0; i--) {
            Transform c = t.GetChild(i);
            c.SetParent(null);
            UnityEngine.Object.Destroy(c.gameObject);
        }
    }

    public static T TryGetComponent<T>(this Transform t) where T : class {
        return t == null ? null : t.GetComponent<T>();
    }

    /// <summary>The component on the first object named name below t (at any depth), else null.</summary>
    public static T TryFindComponentInChildren<T>(this Transform t, string name) where T : class {
        if (t == null) return null;
        for (int i = 0; i < t.childCount; i++) {
            Transform c = t.GetChild(i);
            T found = c.name == name ? c.GetComponent<T>() : null;
            if (found == null) found = c.TryFindComponentInChildren<T>(name);
            if (found != null) return found;
        }
        return null;
    }
}
