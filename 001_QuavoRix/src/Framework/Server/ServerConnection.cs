using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;

/// <summary>
/// One connection to the game server over its own SmartFox client (host and port from ServerConfig).
/// Its events are delivered in Update. Every extension response is raised with the room it concerns
/// ("" for the zone); an awaited call is completed by the first response of its command.
/// </summary>
public class ServerConnection : MonoBehaviour
{
	class AwaitedCall
	{
		public string cmd;
		public Action<SFSObject> success;
		public Action<string> failure;
	}

	class RoomJoin
	{
		public string room;
		public Action<string> success;
		public Action<string> failure;
	}

	public string username = string.Empty;

	public bool connected { get { return sfs != null && sfs.IsConnected; } }

	public string currentZone { get; private set; } = string.Empty;

	public List<string> currentRooms { get; } = new List<string>();

	public string lastJoinedRoom { get; private set; } = string.Empty;

	public event Action<string, string, SFSObject> ServerMessageReceived;
	public event Action<string> ConnectionLost;
	public event Action<string> RoomJoined;
	public event Action<string, string[]> RoomPlayersUpdated;

	SmartFox sfs;
	bool closing;
	string joiningZone;
	Action<string> connectSuccess, connectFailure, zoneSuccess, zoneFailure, leaveZoneSuccess;
	readonly List<AwaitedCall> awaitedCalls = new List<AwaitedCall>();
	readonly List<RoomJoin> roomJoins = new List<RoomJoin>();

	void Update()
	{
		if (sfs != null)
		{
			sfs.ProcessEvents();
		}
	}

	void OnDestroy()
	{
		Disconnect();
	}

	public void Connect(Action<string> successCallback, Action<string> failureCallback)
	{
		if (sfs == null)
		{
			sfs = new SmartFox();
			sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
			sfs.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
			sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
			sfs.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
			sfs.AddEventListener(SFSEvent.LOGOUT, OnLogout);
			sfs.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
			sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnRoomJoinError);
			sfs.AddEventListener(SFSEvent.USER_ENTER_ROOM, OnRoomUsersChanged);
			sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnRoomUsersChanged);
			sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}

		connectSuccess = successCallback;
		connectFailure = failureCallback;
		sfs.Connect(ServerConfig.serverAddress, ServerConfig.serverPort);
	}

	/// <summary>A disconnect asked for here does not raise ConnectionLost.</summary>
	public void Disconnect()
	{
		if (connected)
		{
			closing = true;
			sfs.Disconnect();
		}
	}

	public void KillConnection()
	{
		if (connected)
		{
			closing = true;
			sfs.KillConnection();
		}
	}

	/// <summary>Logs in to zone; an empty user name logs in as username.</summary>
	public void JoinZone(string zone, string user, string password, Action<string> successCallback, Action<string> failureCallback)
	{
		if (!string.IsNullOrEmpty(user))
		{
			username = user;
		}

		joiningZone = zone;
		zoneSuccess = successCallback;
		zoneFailure = failureCallback;
		Send(new LoginRequest(username, password ?? string.Empty, zone));
	}

	/// <summary>The callers name the zone in one of the three places after the user name and leave the others empty.</summary>
	public void JoinZone(string user, string zone, string zone2, string zone3, Action<string> successCallback, Action<string> failureCallback)
	{
		JoinZone(!string.IsNullOrEmpty(zone) ? zone : !string.IsNullOrEmpty(zone2) ? zone2 : zone3, user, string.Empty, successCallback, failureCallback);
	}

	public void LeaveZone(Action<string> successCallback, Action<string> failureCallback)
	{
		if (!connected)
		{
			if (failureCallback != null) failureCallback("Not connected");
			return;
		}

		leaveZoneSuccess = successCallback;
		sfs.Send(new LogoutRequest());
	}

	public void JoinRoom(string room, Action<string> successCallback, Action<string> failureCallback, string pwd = "")
	{
		roomJoins.Add(new RoomJoin { room = room, success = successCallback, failure = failureCallback });
		Send(new JoinRoomRequest(room, pwd, null, false));
	}

	public void LeaveRoom(string room)
	{
		var r = FindJoinedRoom(room);
		currentRooms.Remove(room);

		if (r != null)
		{
			sfs.Send(new LeaveRoomRequest(r));
		}
	}

	/// <summary>An extension request to room, or to the zone when room is null or empty.</summary>
	public void SendMessageToServer(string cmd, string room, SFSObject dataObj)
	{
		Send(new ExtensionRequest(cmd, dataObj, FindJoinedRoom(room)));
	}

	/// <summary>A public (chat) message to the users of room.</summary>
	public void SendPublicMessage(string room, string msg)
	{
		Send(new PublicMessageRequest(msg, null, FindJoinedRoom(room)));
	}

	/// <summary>
	/// The first response of cmd completes the call. It fails when status, result or dbResult is false, error is not
	/// empty or the response has no keys (with message, else error, as the text), and after 10 s without one ("Timeout").
	/// </summary>
	public void SendMessageToServerAwaited(string cmd, string room, SFSObject dataObj, Action<SFSObject> successCallback, Action<string> failureCallback = null)
	{
		var call = new AwaitedCall { cmd = cmd, success = successCallback, failure = failureCallback };
		awaitedCalls.Add(call);
		SendMessageToServer(cmd, room, dataObj);
		StartCoroutine(AwaitedCallTimeout(call));
	}

	IEnumerator AwaitedCallTimeout(AwaitedCall call)
	{
		yield return new WaitForSeconds(10);

		if (awaitedCalls.Remove(call) && call.failure != null)
		{
			call.failure("Timeout");
		}
	}

	void Send(IRequest request)
	{
		if (connected)
		{
			sfs.Send(request);
		}
		else if (request is LoginRequest)
		{
			FailZone("Not connected");
		}
		else if (request is JoinRoomRequest)
		{
			FailRoomJoin("Not connected");
		}
	}

	Room FindJoinedRoom(string room)
	{
		return string.IsNullOrEmpty(room) || sfs == null ? null : sfs.JoinedRooms.Find(r => r.Name == room);
	}

	void ResetState()
	{
		currentZone = string.Empty;
		lastJoinedRoom = string.Empty;
		currentRooms.Clear();
	}

	void OnConnection(BaseEvent evt)
	{
		var success = connectSuccess;
		var failure = connectFailure;
		connectSuccess = connectFailure = null;

		if ((bool) evt.Params["success"])
		{
			if (success != null) success("Connected");
		}
		else if (failure != null)
		{
			failure(Convert.ToString(evt.Params["errorMessage"]));
		}
	}

	void OnConnectionLost(BaseEvent evt)
	{
		ResetState();
		var reason = Convert.ToString(evt.Params["reason"]);

		if (!closing && ConnectionLost != null)
		{
			ConnectionLost(reason);
		}

		closing = false;
	}

	void OnLogin(BaseEvent evt)
	{
		ResetState();
		currentZone = joiningZone;
		username = ((User) evt.Params["user"]).Name;
		var success = zoneSuccess;
		zoneSuccess = zoneFailure = null;
		if (success != null) success(currentZone);
	}

	void OnLoginError(BaseEvent evt)
	{
		FailZone(Convert.ToString(evt.Params["errorMessage"]));
	}

	void FailZone(string error)
	{
		var failure = zoneFailure;
		zoneSuccess = zoneFailure = null;
		if (failure != null) failure(error);
	}

	void OnLogout(BaseEvent evt)
	{
		ResetState();
		var success = leaveZoneSuccess;
		leaveZoneSuccess = null;
		if (success != null) success(Convert.ToString(evt.Params["zoneName"]));
	}

	void OnRoomJoin(BaseEvent evt)
	{
		var room = (Room) evt.Params["room"];
		currentRooms.Add(room.Name);
		lastJoinedRoom = room.Name;

		var join = roomJoins.Find(j => j.room == room.Name);
		if (join != null)
		{
			roomJoins.Remove(join);
			if (join.success != null) join.success(room.Name);
		}

		if (RoomJoined != null) RoomJoined(room.Name);
		OnRoomUsersChanged(evt);
	}

	void OnRoomJoinError(BaseEvent evt)
	{
		FailRoomJoin(Convert.ToString(evt.Params["errorMessage"]));
	}

	// A join error does not name its room: it belongs to the oldest join still waiting.
	void FailRoomJoin(string error)
	{
		if (roomJoins.Count == 0) return;

		var join = roomJoins[0];
		roomJoins.RemoveAt(0);
		if (join.failure != null) join.failure(error);
	}

	void OnRoomUsersChanged(BaseEvent evt)
	{
		var room = (Room) evt.Params["room"];

		if (evt.Type == SFSEvent.USER_EXIT_ROOM && evt.Params["user"] == sfs.MySelf)
		{
			currentRooms.Remove(room.Name);
		}

		if (RoomPlayersUpdated != null)
		{
			RoomPlayersUpdated(room.Name, room.UserList.ConvertAll(u => u.Name).ToArray());
		}
	}

	void OnExtensionResponse(BaseEvent evt)
	{
		var cmd = (string) evt.Params["cmd"];
		var dataObj = (SFSObject) evt.Params["params"];
		var room = evt.Params["room"] as Room;

		var call = awaitedCalls.Find(c => c.cmd == cmd);
		if (call != null)
		{
			awaitedCalls.Remove(call);
			string error;

			if (IsError(dataObj, out error))
			{
				if (call.failure != null) call.failure(error);
			}
			else if (call.success != null)
			{
				call.success(dataObj);
			}
		}

		if (ServerMessageReceived != null)
		{
			ServerMessageReceived(cmd, room == null ? string.Empty : room.Name, dataObj);
		}
	}

	static bool IsError(SFSObject dataObj, out string error)
	{
		error = dataObj.ContainsKey("message") ? dataObj.GetUtfStringSafe("message") : dataObj.GetUtfStringSafe("error");

		return IsFalse(dataObj, "status") || IsFalse(dataObj, "result") || IsFalse(dataObj, "dbResult")
			|| !string.IsNullOrEmpty(dataObj.GetUtfStringSafe("error")) || dataObj.GetKeys().Length == 0;
	}

	// A key holding something other than a bool marks no error.
	static bool IsFalse(SFSObject dataObj, string key)
	{
		try
		{
			return dataObj.ContainsKey(key) && !dataObj.GetBool(key);
		}
		catch
		{
			return false;
		}
	}
}
