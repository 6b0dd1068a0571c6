/*
 * Brings the client into the Lobby room of the Tp_Zn_Quavorix zone whenever this component is
 * enabled, and handles logout and quit. The path is a callback chain: Connect, JoinZone, JoinRoom,
 * then a GetLanguage request. An existing connection in another zone is left first, and one
 * already in the zone goes straight to the room join. A hidden loading process named Lobby covers
 * the chain and is swapped for GameData once the room is joined. Failed steps show an error popup,
 * and a lost connection sends the player back to the login scene.
 */
namespace QuavoRix
{
    using System;
    using UnityEngine;
    using UnityEngine.SceneManagement;
	using Sfs2X;
	using Sfs2X.Core;
	using Sfs2X.Entities;
	using Sfs2X.Entities.Data;
	using Sfs2X.Requests;

    public class GamePlayManager : MonoBehaviour
    {

        [SerializeField]
        private ServerConnection serverConnection = null;
        [SerializeField]
        private uString userName = null;
        [SerializeField]
        private uNumber userCash = null;
        DateTime callTime;
        DateTime endTime;
        void OnEnable()
        {
            // Handlers are added here and removed in OnDisable, so every enable is paired with one
            // removal.
            serverConnection.ServerMessageReceived += OnServerMessageReceived;
            serverConnection.ConnectionLost += ConnectionLost;

            LoadingIndicator.StaticInstance.AddProccess("Lobby", "HIDDEN");
            // Set before any of the connect or join calls below run.
            serverConnection.username = UserStatics.username;

            if (!serverConnection.connected)
                serverConnection.Connect(this.OnServerConnected,
                    this.OnServerConnectFailed);
            else {

                // Three cases: in a different zone, leave it and rejoin through OnLeaveZone; in
                // this zone with a room open, leave that room first; in this zone with no room, go
                // on directly.
                if (!serverConnection.currentZone.Equals ("Tp_Zn_Quavorix"))
                    serverConnection.LeaveZone (this.OnLeaveZone, this.OnFailed);
                else if (this.serverConnection.currentRooms.Count > 0) {
                    print ("currRoom: " + this.serverConnection.currentRooms [0]);
                    print ("leaving Room");
                    this.serverConnection.LeaveRoom (this.serverConnection.currentRooms [0]);

                    // LeaveRoom takes no callback, so the lobby join is requested right away
                    // without waiting for the leave to finish.
                    this.OnZoneSuccess (string.Empty);
                }
                else
                    this.OnZoneSuccess (string.Empty);
            }

            // The null and count checks keep this log from throwing when no room is joined.
            print ("Lobby zone: " + this.serverConnection.currentZone + " :: room: " +
                (this.serverConnection.currentRooms != null && this.serverConnection.currentRooms.Count > 0
                    ? this.serverConnection.currentRooms [0] : null));
        }

        void OnDisable()
        {
            serverConnection.ServerMessageReceived -= OnServerMessageReceived;
            serverConnection.ConnectionLost -= ConnectionLost;
        }

        private void ConnectionLost(string msg)
        {
            Popup.Show(Localization.GetString("connection_lost"),
                Localization.GetString(msg),
                Localization.GetString("ok"),
                () =>
                {
                    // The message is looked up as a localization key, and pressing OK loads the
                    // MobileLogin scene.
                    SceneManager.LoadSceneAsync("MobileLogin");
                });
        }

        private void OnServerConnected(string s)
        {
            print(" ::: Connected to Server :::");

            // The same zone join as OnLeaveZone; both paths continue in OnZoneSuccess and share
            // OnFailed.
            this.serverConnection.JoinZone (UserStatics.username,
                null, null, "Tp_Zn_Quavorix",
                this.OnZoneSuccess, this.OnFailed);
        }

        private void OnServerConnectFailed(string msg)
        {
            string Message = string.Format("Connection Failed due to {0}", msg);
            print(Message);
            Popup.Show("Error", Message, "Ok", 
                () =>
                {
                    Popup.Dismiss();
                });
        }

        private void OnLeaveZone(string s) {
            this.serverConnection.JoinZone (UserStatics.username,
                null, null, "Tp_Zn_Quavorix",
                this.OnZoneSuccess, this.OnFailed);
        }

        private void OnZoneSuccess(string s)
        {
            print("Zone Success");
            
            this.serverConnection.JoinRoom("Lobby", this.OnRoomJoinSuccess, this.OnFailed, string.Empty);
        }

        private void OnRoomJoinSuccess(string s)
        {
            print("Room Join Success");

            this.serverConnection.SendMessageToServer("GetLanguage", "Lobby",
                new Sfs2X.Entities.Data.SFSObject ());
            userName.Value = UserStatics.username;
            // Copies the balance Cashier holds at this moment; nothing in this class updates it
            // later.
            userCash.Value = Cashier.AvailableCashBalance.Value;
            LoadingIndicator.StaticInstance.RemoveProccess("Lobby");
            // GamesCollection removes GameData when the room list arrives, so the indicator spans
            // both the join and that first list.
            LoadingIndicator.StaticInstance.AddProccess("GameData", "HIDDEN");
        }

        private void OnFailed(string msg)
        {
            string Message = string.Format("Operation Failed due to {0}", msg);
            print(Message);
            Popup.Show("Error", Message, "Ok",
                () =>
                {
                    Popup.Dismiss();
                });
        }

        private void OnPlayerLoginResponseFailed(string msg)
        {
            string Message = string.Format("Connection Failed due to {0}", msg);
            print(Message);
        }

        public void OnLogOutBtnClick()
        {
            LoadingIndicator.StaticInstance.AddProccessSingle("Logout", "HIDDEN");
            // Leaving the zone is the logout step; success loads the MobileLobby scene and failure
            // only logs.
            this.serverConnection.LeaveZone(this.OnLogoutSuccess, this.OnLogoutFailed);
        }

        private void OnLogoutSuccess(string s)
        {
            print("Logout Success");

            SceneManager.LoadSceneAsync("MobileLobby");
        }

        private void OnLogoutFailed(string msg)
        {
            string Message = string.Format("Connection Failed due to {0}", msg);
            print(Message);
        }

        void OnServerMessageReceived(string cmd, string room, Sfs2X.Entities.Data.SFSObject obj) {
        }

        public void OnQuit() {
            // Yes calls Application.Quit; No only closes the popup.
            Popup.Show (Localization.GetString ("exit_guardian_angels", "Exit Guardian Angels?"),
                Localization.GetString ("quit_message", "Are you sure want to quit game?"),
                Localization.CommonStrings.yes, Application.Quit,
                Localization.CommonStrings.no, Popup.Dismiss);
        }
    }
}
