using UnityEngine;

/// <summary>
/// Asks another of the program's windows (app, e.g. "lobby") to show a scene when it next looks:
/// the request is kept in PlayerPrefs, which all the windows share.
/// </summary>
public static class CrossAppSceneRequests
{
    public static void Request(string app, string scene) {
        PlayerPrefs.SetString("SceneRequest_" + app, scene);
        PlayerPrefs.Save();
        Debug.Log("Scene request for " + app + ": " + scene);
    }
}
