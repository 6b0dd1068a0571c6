/*
 * Keeps serializable objects as JSON through JsonUtility. Load, Save, Delete and Exists all build
 * their path with GetPath, so the same file and folder pair points to the same file in every call.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Objects kept as JSON files under Application.persistentDataPath (in folder when one is given).
/// Loading a missing or unreadable file gives null.
/// </summary>
public static class LocalData
{
    public static T Load<T>(string file, string folder = "") where T : class {
        string path = GetPath(file, folder);
        if (!File.Exists(path)) return null;
        try {
            return JsonUtility.FromJson<T>(File.ReadAllText(path));
        } catch (Exception e) {
            Debug.LogWarning("LocalData: cannot read " + path + ": " + e.Message);
            return null;
        }
    }

    public static void Save<T>(string file, T data, string folder = "") {
        string path = GetPath(file, folder);
        // Creates the folder first so that saving into a folder that does not exist yet does not
        // fail.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }

    internal static void Delete(string file, string folder = "") {
        string path = GetPath(file, folder);
        if (File.Exists(path)) File.Delete(path);
    }

    internal static bool Exists(string file, string folder = "") {
        return File.Exists(GetPath(file, folder));
    }

    static string GetPath(string file, string folder) {
        // A null folder is passed on as an empty one, like the default, so Path.Combine does not
        // throw.
        return Path.Combine(Application.persistentDataPath, folder ?? string.Empty, file);
    }
}
