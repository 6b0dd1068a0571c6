/*
 * Signs one bot in through a chain of callbacks. SetBotData stores the credentials and posts the
 * plain password to PassEncryptUrl. The encrypted reply then drives a connect, a join of the login
 * zone, a UserLogin request, leaving that zone, joining Tp_Zn_Quavorix and finally joining the
 * room. Every path that invokes actionCallback clears it straight after, so the caller gets one
 * result per SetBotData call.
 */
using System;
using UnityEngine;
using Sfs2X.Entities.Data;

namespace QuavoRix
{
	public class BotLogin : MonoBehaviour
	{
		public ServerConnection serverConnection;

		public string userName;
		public string userPassword;
		public string sfsRoomName;
		public string roomPassword;

		private UnityEngine.Events.UnityAction<bool, string> actionCallback;

		public void SetBotData(string _userName, string _userPassword, string _sfsRoomName, UnityEngine.Events.UnityAction<bool, string> callback, string _roomPassword = "") {
			userName = _userName;
			userPassword = _userPassword;
			sfsRoomName = _sfsRoomName;
			roomPassword = _roomPassword;

			// Stored before the request goes out, because every later step reports through it.
			actionCallback = callback;

			WWWForm form = new WWWForm();
			form.AddField("pass", userPassword);
			new RestAPI.Post(GameStatics.PassEncryptUrl, form, OnReceiveingEncryptedPass, OnFailToReceiveEncryptedPass);
		}

		private void OnReceiveingEncryptedPass(string response) {
			Logs.Add.Info("Encrypted password response received");
			try {
				PassWebResponse d = JsonUtility.FromJson<PassWebResponse>(response);
				// The reply's status is compared as the string "true"; on success message holds
				// the encrypted password, otherwise the reason.
				if (d.status.Equals("true")) {
					Login(userName, d.message);
				} else {
					OnFailToReceiveEncryptedPass(d.message);
				}
			} catch (Exception e) {
				// A reply that fails to parse is reported as a failure carrying the exception
				// text.
				OnFailToReceiveEncryptedPass(e.Message);
			}
		}

		private void OnFailToReceiveEncryptedPass(string response) {
			actionCallback?.Invoke(false, response);
			actionCallback = null;
		}

		private void Login(string username, string pass) {
			serverConnection.Connect(
				(s) => {
					// Joins the login zone under the bot's name with empty password fields; the
					// real check is the UserLogin request that follows.
					serverConnection.JoinZone(username, Login_Script.zone, string.Empty, string.Empty, (ss) => {
						SFSObject dataObj = new SFSObject();
						// Device, browser and address fields are all set to "bot" for this
						// request.
						dataObj.PutUtfString("ip", "bot");
						dataObj.PutUtfString("deviceType", "bot");
						dataObj.PutUtfString("browserType", "bot");

						dataObj.PutUtfString("userName", username);
						dataObj.PutUtfString("password", pass);

						serverConnection.SendMessageToServerAwaited("UserLogin", string.Empty, dataObj, OnLogin, OnLoginFail);
					}, OnLoginFail);
				}, OnLoginFail
			);
		}

		void OnLogin(SFSObject dataObj) {
			Debug.Log("OnLogin " + dataObj.GetDumpFull());
			bool status = dataObj.GetBoolSafe("loginStatus");
			string message = dataObj.GetUtfStringSafe("message");

			if (!status) {
				OnLoginFail(message);
				return;
			}

			// After a successful UserLogin the session moves from the login zone to
			// Tp_Zn_Quavorix.
			serverConnection.LeaveZone(OnLeaveZoneRegi, OnFailed);
		}

		void OnLeaveZoneRegi(string s) {
			print("Login Success, Joining Zone");
			serverConnection.JoinZone(userName, null, null, "Tp_Zn_Quavorix", OnZoneSuccess, OnFailed);
		}
		
		void OnZoneSuccess(string s) {
			print("Zone Success, Joining Room");
			serverConnection.JoinRoom(sfsRoomName, OnRoomJoinSuccess, OnFailed, roomPassword);
		}
		
		void OnRoomJoinSuccess(string s) {
			print("Room Join Success");
			actionCallback?.Invoke(true, "Room Join Success");
			actionCallback = null;
			// After the caller is told of success, a GetLanguage request goes to the Lobby room.
			serverConnection.SendMessageToServer("GetLanguage", "Lobby", new SFSObject());
		}

		void OnFailed(string msg) {
			var status = string.Format("Operation Failed due to {0}", msg);
			actionCallback?.Invoke(false, status);
			actionCallback = null;
		}

		void OnLoginFail(string error) {
			// Picks a message by substring, testing "ass" first. For example, "Invalid username or
			// password" contains both substrings and is reported as a wrong password.
			if (error.Contains("ass")) {
				actionCallback?.Invoke(false, "You've entered an incorrect password");
				actionCallback = null;

			} else if (error.Contains("ame")) {
				actionCallback?.Invoke(false, "You're not registered with us");
				actionCallback = null;

			} else {
				actionCallback?.Invoke(false, error);
				actionCallback = null;
			}
		}

		private class PassWebResponse {
			public string message;
			public string status;
		}

		static string registrationZone = "Tp_Zn_Registration";
	}
}
