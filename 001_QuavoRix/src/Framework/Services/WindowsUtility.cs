using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// What the program asks of the operating system's windows. On this machine: settings come from
/// PlayerPrefs (Unity's own registry store), and windows that would be opened or raised are
/// printed.
/// </summary>
public static class WindowsUtility
{
    /// <summary>The program's folder, without the closing separator.</summary>
    public static string ExecutingPath {
        get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
    }

    /// <summary>True when this window was started by the program to show one scene (an "s_&lt;code&gt;" argument).</summary>
    public static bool isEmbeded {
        get { return Environment.GetCommandLineArgs().Skip(1).Any(a => a.StartsWith("s_")); }
    }

    /// <summary>The setting name, else defaultValue.</summary>
    public static int GetRegistry(string name, int defaultValue) {
        return string.IsNullOrEmpty(name) ? defaultValue : PlayerPrefs.GetInt(name, defaultValue);
    }

    public static void BringToForeground() {
        Debug.Log("WindowsUtility: bring the window to the foreground");
    }

    /// <summary>Opens the program's window on the scene name (started with its "s_&lt;code&gt;" argument).</summary>
    public static void OpenWindow(string name) {
        string code = name;
        foreach (GameScenes.Identifier id in Enum.GetValues(typeof(GameScenes.Identifier)))
            if (id != GameScenes.Identifier.None && GameScenes.GetSceneName(id) == name) code = ((int)id).ToString();
        Application.OpenURL(string.Format("file:///{0}/{1}.exe s_{2}", ExecutingPath, Application.productName, code));
    }
}
