using UnityEngine;

/// <summary>
/// A short message for the player. The last one is kept and written to the log.
/// </summary>
public static class Toast
{
    public static string lastMessage;

    public static void Show(string msg) {
        Show(msg, 2, Vector3.zero);
    }

    public static void Show(string msg, Vector3 pos) {
        Show(msg, 2, pos);
    }

    public static void Show(string msg, float duration, Vector3 pos) {
        lastMessage = msg;
        Debug.Log("[Toast] " + msg);
    }
}
