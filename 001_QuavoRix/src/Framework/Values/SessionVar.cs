using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A value kept in PlayerPrefs under its key; the default until one is stored.
/// </summary>
public class SessionVar<T>
{
    string key;
    T defaultValue;

    public SessionVar(string key, T defaultValue) {
        this.key = key;
        this.defaultValue = defaultValue;
    }

    public T Value {
        get { return PlayerPrefs.HasKey(key) ? (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture) : defaultValue; }
        set { PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture)); }
    }
}
