/*
 * Shows this table's jackpot counter and plays the hit animation for seated winners. Messages come
 * from both the static SFS client and the game room's connection, are filtered by room name, and
 * are then dispatched by command. Updates animate the counter from the last known amount to the
 * new one.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X.Entities.Data;


public class GameRoom_Jackpot : MonoBehaviour {
    public GameRoom gameRoom;
    /// <summary>
    /// Starts at zero, so the first update animates the counter up from 0.
    /// </summary>
    private double lastJackpotAmt;
    public GameObject jackpotAmountObject;
    public TextEffectIncrement jackpotAmountTextEffect;
    public JackpotAnimation hitAnim;
    public GameTable table;

    void OnEnable() {
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
        if (gameRoom != null && gameRoom.serverConnection != null) {
            gameRoom.serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }

        // A placeholder is set and the counter stays hidden until the first JackpotUpdate arrives.
        jackpotAmountTextEffect.textComp.text = "----";
        hitAnim.gameObject.SetActive(false);

        jackpotAmountObject.SetActive(false);
    }

    void OnDisable() {
        if (gameRoom != null && gameRoom.serverConnection != null) {
            gameRoom.serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
    }

    void OnExtensionResponseReceived(string cmd, string room, SFSObject dataObject) {
        // An empty room name is accepted; any other name must match the game room's sfsRoomName.
        if (room.IsNullOrEmpty() || room.Equals(gameRoom.sfsRoomName)) {
            OnExtensionResponseReceived(cmd, dataObject);
        }
    }

    void OnExtensionResponseReceived(string cmd, SFSObject dataObject) {
        switch (cmd) {
            case "JackpotUpdate":
            HandleJackpotUpdate(dataObject);
            break;
            case "JackpotHit":
            HandleJackpotHit(dataObject);
            break;
        }
    }

    void HandleJackpotUpdate(SFSObject dataObject) {
        jackpotAmountObject.SetActive(true);
        SFSHandlers.JackpotUpdateData data = new SFSHandlers.JackpotUpdateData(dataObject);

        // The animation duration is the change divided by 100, clamped to between 0.1 and 1. For
        // example, going from 0 to 250 gives 2.5, which clamps to 1, and going from 1000 to 1005
        // gives 0.05, which clamps to 0.1. A drop gives a negative value, which also becomes 0.1.
        jackpotAmountTextEffect.Begin(lastJackpotAmt, data.jackpotAmount, Mathf.Clamp((float)((data.jackpotAmount - lastJackpotAmt) / 100d), .1f, 1f));
        lastJackpotAmt = data.jackpotAmount;
    }

    void HandleJackpotHit(SFSObject dataObject) {
        SFSHandlers.JackpotHitData data = new SFSHandlers.JackpotHitData(dataObject);

        var plrs = new List<Transform>();
        var plrsAmt = new List<double>();
        // Empty seats are skipped. Every seated winner is paired with the full jackpotAmountWon,
        // not a share of it.
        for (int i = 0; i < table.playersSeats.Length; i++) {
            if (table.playersSeats[i] == null) { continue; }
            if (data.jackpotWinners.Contains(table.playersSeats[i].username.Value)) {
                plrs.Add(table.playersSeats[i].transform);
                plrsAmt.Add(data.jackpotAmountWon);
            }
        }

        // If no winner is seated at this table, no animation plays.
        if (plrs.Count == 0) { return; }
        // Turning the object off and on again reruns its OnDisable and OnEnable with the new
        // arrays.
        hitAnim.gameObject.SetActive(false);
        hitAnim.players = plrs.ToArray();
        hitAnim.playersAmount = plrsAmt.ToArray();
        hitAnim.gameObject.SetActive(true);
        hitAnim.jackpotAmountScroll.prefix = UserStatics.currencySign + " ";
        hitAnim.jackpotAmountScroll.Begin(0d, data.jackpotAmountWon, 10, .5f, false);
    }
}
