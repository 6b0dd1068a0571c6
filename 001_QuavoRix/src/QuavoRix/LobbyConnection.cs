/*
 * Runs the lobby's server session. Start begins a chain: connect, leave any foreign zone, join
 * Tp_Zn_Quavorix, join Lobby, then raise onConnection and send GetLanguage. A failure shows a
 * retry popup that restarts the chain. A lost connection sends standalone builds back to the login
 * scene, while add-on mode quits, as it also does when the local TCP client drops. leavePrompted
 * and leaveConfirmed decide whether a quit request is cancelled for a prompt, confirmed at once,
 * or allowed through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine.SceneManagement;

namespace QuavoRix
{
	public class LobbyConnection : UnityEngine.MonoBehaviour {
		public ServerConnection serverConnection;
		public UnityEngine.Events.UnityEvent onConnection;
		public ConnectionMode connectionMode = ConnectionMode.Standalone;

		bool leavePrompted;
		bool leaveConfirmed;

		public LocalTCPClient tcpClient;

		void OnEnable() {
			serverConnection.ConnectionLost += OnConnectionLost;
			
			if (tcpClient != null) {
				tcpClient.ConnectionStateChanged += TcpClient_ConnectionStateChanged;
			}
		}

		void OnDisable() {
			serverConnection.ConnectionLost -= OnConnectionLost;
			// Disabling also leaves the last joined room, not just the event subscriptions.
			serverConnection.LeaveRoom (serverConnection.lastJoinedRoom);
			
			if (tcpClient != null) {
				tcpClient.ConnectionStateChanged -= TcpClient_ConnectionStateChanged;
			}
		}

		void Start() {
			Logs.Prefs.printInConsole = true;
			Logs.Prefs.raiseEvents = true;

			Logs.Add.InfoFormat ("LOBBY CONNECTION Start 1");
			ConnectToServer ();
			Logs.Add.InfoFormat ("LOBBY CONNECTION Start 2");
		}

		/// <summary>
		/// This overload ignores its string and restarts the chain, so it fits callbacks that pass
		/// a string.
		/// </summary>
		void ConnectToServer(string s) {
			ConnectToServer ();
		}

		int connectCalls = 0;
		/// <summary>
		/// Advances one step per call: connect, leave any zone other than Tp_Zn_Quavorix, join
		/// that zone, then join Lobby. Each server call passes this method back as its success
		/// callback, so the chain re-enters until Lobby is joined.
		/// </summary>
		void ConnectToServer() {
			Logs.Add.InfoFormat ("LOBBY CONNECTION ConnectToServer");
			// connectCalls counts re-entries and is reset only once the Lobby join is sent; above 10 it only
			// logs and never stops the chain.
			connectCalls++;

			if (connectCalls > 10) {
				Logs.Add.InfoFormat ("EndlessConnectToServer");
			}

			if (!serverConnection.connected) {
				serverConnection.Connect (this.ConnectToServer, OnConnectionFailed);

				Logs.Add.InfoFormat ("Connect: {0}", ServerConfig.serverAddress);
				return;
			} else if (!string.IsNullOrEmpty(serverConnection.currentZone) && !serverConnection.currentZone.Equals ("Tp_Zn_Quavorix")) {
				Logs.Add.InfoFormat ("LeaveZone: {0}", serverConnection.currentZone);

				serverConnection.LeaveZone (this.ConnectToServer, OnConnectionFailed);
				return;
			} else if(string.IsNullOrEmpty(serverConnection.username) || string.IsNullOrEmpty(serverConnection.currentZone)) {
				Logs.Add.InfoFormat ("JoinZone: {0}", "Tp_Zn_Quavorix");

				serverConnection.JoinZone (UserStatics.username, string.Empty, 
					"Tp_Zn_Quavorix", string.Empty, 
					this.ConnectToServer, OnConnectionFailed);
				return;
			} else {
				// Any existing Lobby membership is left first. If the join still fails with an
				// "already" error, OnRoomJoinFail handles it.
				if (serverConnection.currentRooms.Contains ("Lobby")) {
					serverConnection.LeaveRoom ("Lobby");
				}

				serverConnection.JoinRoom ("Lobby", 
					OnConnection, e => this.StartCoroutine (OnRoomJoinFail (e)), 
					string.Empty);
				connectCalls = 0;
			}
		}

		void OnConnection(string s) {
			onConnection.Invoke ();
			SFS.SendExtensionRequest ("GetLanguage", new SFSObject ());
		}

		/// <summary>
		/// The error is checked for "already" in any letter case. If found, this waits frame by
		/// frame until Lobby drops out of currentRooms, then re-runs the chain. Any other error
		/// goes to the failure popup.
		/// </summary>
		IEnumerator OnRoomJoinFail(string e) {
			if (e.ToLower().Contains ("already")) {
				serverConnection.LeaveRoom ("Lobby");

				while (serverConnection.currentRooms.Contains ("Lobby")) {
					yield return null;
				}

				ConnectToServer ();
			} else {
				OnConnectionFailed (e);
			}
		}

		void OnConnectionFailed() {
			OnConnectionFailed ("Unknown");
		}

		void OnConnectionFailed(string error) {
			UILogger.Log ("OnConnectionFailed: {0}", error);
			// Marking a prompt as pending means a quit during this popup goes straight to
			// ConfirmQuit without asking again.
			leavePrompted = true;

			Popup.Show (Localization.CommonStrings.errorTitle,
				Localization.GetString ("server_connection_lost", "Connection to server was lost!"),
				Localization.GetString("retry", "Retry"),
				delegate {
					Popup.Dismiss();
					ConnectToServer();
				}
			);
		}

		void OnConnectionLost(string error) {
			UILogger.Log ("{0}", new System.Diagnostics.StackTrace ());

			// In standalone mode the user reconnects by returning to the login scene, with a
			// hidden loading process added for that scene load. Add-on mode quits instead.
			if (connectionMode == ConnectionMode.Standalone) {
				leavePrompted = true;

				Popup.Show (Localization.CommonStrings.errorTitle,
					Localization.GetString ("server_connection_lost", "Connection to server was lost!"),
					Localization.GetString ("reconnect"),
					delegate {
						Popup.Dismiss ();
						if (LoadingIndicator.StaticInstance != null) {
							LoadingIndicator.StaticInstance.AddProccess("sc_" + GameStatics.loginScene, "HIDDEN");
						}
						SceneManager.LoadSceneAsync (GameStatics.loginScene);
					}
				);
			} else  {
				ConfirmQuit ();
			}
		}

		void TcpClient_ConnectionStateChanged(bool obj) {
			// Only a false state triggers the quit; true is ignored.
			if (!obj) {
				ConfirmQuit ();
			}
		}

		public void RejoinRoom() {
			serverConnection.LeaveRoom ("Lobby");
			// Rejoins Lobby after the delay of 1 given to Delayed.Action, with no success or
			// failure callbacks.
			new Delayed.Action (() => {
				serverConnection.JoinRoom ("Lobby", null, null, string.Empty);
			}, 1);
		}
			
		public void Logout() {
			Popup.Show (Localization.GetString("are_you_sure", "Are you sure?"),
				Localization.GetString("you_will_lose_running_games", "You will lose all the running games."),
				Localization.CommonStrings.ok, LogoutConfirm,
				Localization.CommonStrings.cancel, Popup.Dismiss);
		}

		public void LogoutConfirm() {
			serverConnection.LeaveZone (null, null);
			SceneManager.LoadSceneAsync (GameStatics.loginScene);
		}

		/// <summary>
		/// In standalone mode, a first quit attempt is cancelled and the prompt is shown. A second
		/// attempt while the prompt is up is cancelled and confirmed. After ConfirmQuit sets
		/// leaveConfirmed, neither branch runs and the quit proceeds. Add-on mode always confirms.
		/// </summary>
		void OnApplicationQuit() {
			if (connectionMode == ConnectionMode.Addon) {
				ConfirmQuit ();
			} else {
				if (leavePrompted) {
					UnityEngine.Application.CancelQuit ();
					ConfirmQuit ();
				} else if (!leaveConfirmed) {
					UnityEngine.Application.CancelQuit ();
					QuitPrompt ();
				}
			}
		}

		public void QuitPrompt() {
			leavePrompted = true;

			Popup.Show (Localization.GetString("are_you_sure", "Are you sure?"),
				Localization.GetString("are_you_want_to_quit", "Are you sure want to quit?"),
				Localization.CommonStrings.yes, ConfirmQuit,
				Localization.CommonStrings.no, CancelQuit);
		}

		/// <summary>
		/// The flags are reset before the delayed Application.Quit. That way the OnApplicationQuit
		/// it triggers lets the quit through. Only standalone mode kills the server connection.
		/// </summary>
		public void ConfirmQuit() {
			leavePrompted = false;
			leaveConfirmed = true;
			Popup.Dismiss ();
			LoadingIndicator.StaticInstance.AddProccess("lRoom", "HIDDEN");

			if (connectionMode == ConnectionMode.Standalone) {
				serverConnection.KillConnection ();
			}

			new Delayed.Action (UnityEngine.Application.Quit, 0.1f);
		}

		public void CancelQuit() {
			leavePrompted = false;
			Popup.Dismiss ();
		}

		public enum ConnectionMode {
			Standalone,
			Addon
		}
	}
}
