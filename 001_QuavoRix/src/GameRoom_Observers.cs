/*
 * Keeps the observer list and count for a table. It can serve either a GameTable or a Poker.Table
 * and subscribes to each available message source. ObserverCount messages for the matching room
 * replace the whole list, update the count and indicator, and rebuild the UI items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities.Data;

public class GameRoom_Observers : MonoBehaviour {
    public GameTable table;
    public Poker.Table table2;
    public UIList observersUIList;
    public uNumber observersCount;
    public Text observersCountText;
    public GameObject observersIndicator;

    public List<string> playersOnTable = new List<string>();
    public List<string> observersName = new List<string>();

    void OnEnable() {
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
        if (table != null && table.gameRoom.serverConnection != null) {
            table.gameRoom.serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }
        if (table2 != null && table2.serverConnection != null) {
            table2.serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }

        // Resets to an empty list on every enable, so stale observers are cleared until the server
        // sends a new count.
        OnRoomPlayersUpdated(new string[] { });
    }

    void OnDisable() {
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
        if (table != null && table.gameRoom.serverConnection != null) {
            table.gameRoom.serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
        if (table2 != null && table2.serverConnection != null) {
            table2.serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
    }

    void OnExtensionResponseReceived(string _extName, string _room, SFSObject _dataObject) {
        // The room must equal either table's room name exactly. Unlike the other handlers, an
        // empty room name is not accepted.
        if ((table != null && _room.Equals(table.gameRoom.sfsRoomName))
            || (table2 != null && _room.Equals(table2.roomName))) {
            OnExtensionResponseReceived(_extName, _dataObject);
        }
    }

    void OnExtensionResponseReceived(string _extName, SFSObject _dataObject) {
        switch (_extName) {
            case "ObserverCount":
            OnRoomPlayersUpdated(new SFSHandlers.ObserverCountData(_dataObject).observerNames);
            break;
        }
    }

    /// <summary>
    /// The list is replaced, not merged. An empty array sets the count to 0, hides the indicator
    /// and clears the UI list.
    /// </summary>
    void OnRoomPlayersUpdated(string[] playersName) {
        observersName.Clear();
        for (int i = 0; i < playersName.Length; i++) {
            observersName.Add(playersName[i]);
        }
        observersCount.Value = observersName.Count;
        if (observersIndicator != null) {
            observersIndicator.SetActive(observersName.Count > 0);
        }
        if (observersCountText != null) {
            observersCountText.text = observersName.Count.ToString();
        }

        observersUIList.ClearItems();
        for (int i = 0; i < observersName.Count; i++) {
            var item = observersUIList.AddNewItem().GetComponent<ObserverItem>();
            item.username.Value = observersName[i];
        }
    }
}
