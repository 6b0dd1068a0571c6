/*
 * Brings a Unity component's server session up to the lobby zone and room, then raises
 * OnConnectionEvent and refreshes Cashier. Connect checks the current state, performs the first
 * missing step and passes itself as the success callback, so each finished step re-enters Connect
 * until OnConnected runs. An assigned serverConnection is driven when present; otherwise the
 * static SFS session is used. Any failure or lost connection shows an error popup whose exit
 * action quits the application.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TournamentLobbyConnection : MonoBehaviour
{
    private void OnEnable()
    {
        // OnDisable removes exactly these two subscriptions, so the two methods must stay paired.
        this.Connect();
		if (this.serverConnection != null)
		{
			this.serverConnection.ConnectionLost += this.OnConnectionFailed;
		}
		SFS.ConnectionToServerLost += this.OnConnectionFailed;
    }

    private void OnDisable()
    {
		if (this.serverConnection != null)
		{
			this.serverConnection.ConnectionLost -= this.OnConnectionFailed;
		}
		SFS.ConnectionToServerLost -= this.OnConnectionFailed;
    }

    /// <summary>
    /// Discards its argument and reruns the state check.
    /// </summary>
    private void Connect(string s)
    {
        this.Connect();
    }

    private void Connect()
    {
        if (this.serverConnection != null)
        {
            CollectionExt.GetDump(this.serverConnection.currentRooms);
            // connected is set only by OnConnected; once it is true, every later call skips the
            // steps and raises the event and cashier update again.
            if (!this.connected)
            {
                // Each branch handles one missing stage, connecting, then joining the zone, then
                // joining the room; its success callback re-runs this check for the next stage.
                if (!this.serverConnection.connected)
                {
                    this.serverConnection.username = UserStatics.username;
                    this.serverConnection.Connect(this.Connect, this.OnConnectionFailed);
                }
                else if (string.IsNullOrEmpty(this.serverConnection.currentZone))
                {
                    this.serverConnection.JoinZone(LobbyMain.zone, string.Empty, string.Empty, this.Connect, this.OnConnectionFailed);
                }
                else if (!this.serverConnection.currentRooms.Contains(LobbyMain.room))
                {
                    this.serverConnection.JoinRoom(LobbyMain.room, this.Connect, this.OnConnectionFailed, string.Empty);
                }
                else
                {
                    this.OnConnected();
                }
            }
            else
            {
                this.OnConnected();
            }
            return;
        }
        // Without a serverConnection the same ladder runs on SFS: connect, log in to
        // LobbyMain.zone with empty credentials, then switch to LobbyMain.room.
        if (!this.connected)
        {
            if (!SFS.connectedToServer)
            {
                SFS.Connect(this.Connect, this.OnConnectionFailed);
            }
            else if (!SFS.loggedIn)
            {
                SFS.Login(string.Empty, string.Empty, LobbyMain.zone, this.Connect, this.OnConnectionFailed);
            }
            else if (SFS.currentRoom == null || !SFS.currentRoom.Name.Equals(LobbyMain.room))
            {
                SFS.SwitchRoom(LobbyMain.room, this.Connect, this.OnConnectionFailed);
            }
            else
            {
                this.OnConnected();
            }
            return;
        }
        this.OnConnected();
    }

    private void OnConnected()
    {
        this.connected = true;
        this.OnConnectionEvent.Invoke();
        Cashier.UpdateInfo();
    }

    private void OnConnectionFailed()
    {
        this.OnConnectionFailed("unknown");
    }

    /// <summary>
    /// The error text goes unused, so every failure shows the same connection-lost popup.
    /// </summary>
    private void OnConnectionFailed(string error)
    {
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("connection_lost", "Connection Lost", false), Localization.CommonStrings.exit, Application.Quit, null, null, null);
    }

    /// <summary>
    /// Only the static SFS session is torn down, leaving the room, logging out and disconnecting
    /// without callbacks; an assigned serverConnection is left alone.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (this.serverConnection == null)
        {
            SFS.LeaveRoom(null, null);
            SFS.Logout(null, null);
            SFS.Disconnect(null, null);
        }
    }

    public bool connected;

    public UnityEvent OnConnectionEvent;

    public ServerConnection serverConnection;
}
