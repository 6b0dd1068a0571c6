using System;
using UnityEngine;

/// <summary>
/// What a table window is asked to open; handed from the lobby to the window as JSON.
/// </summary>
[Serializable]
public class TableRequestData {
    public string roomName;
    public string roomZone = LobbyMain.zone;
    public bool isPrivateTable;
    public bool isTournamentTable;

    /// <summary>
    /// Returns null instead of throwing when the text is not valid JSON.
    /// </summary>
    public static TableRequestData FromJson(string s) {
        try {
            return JsonUtility.FromJson<TableRequestData>(s);
        } catch {
            return null;
        }
    }

    public string ToJson() {
        return JsonUtility.ToJson(this);
    }
}
