using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game room of a room scene. It takes the launch request the lobby left (ServerRoomManager.lastRequest),
/// brings serverConnection into the request's zone and room, then calls OnJoin and hands on the messages of
/// its room (and of the zone) to OnMessageFromServer and ServerMessageReceived.
/// </summary>
public class ServerRoomInstance : MonoBehaviour
{
	public ServerConnection serverConnection;
	public string roomName = string.Empty;

	public event Action<string, SFSObject> ServerMessageReceived;

	ServerRoomLaunchRequest request;

	protected virtual void OnEnable()
	{
		serverConnection.ServerMessageReceived += OnServerMessage;
	}

	protected virtual void OnDisable()
	{
		serverConnection.ServerMessageReceived -= OnServerMessage;
	}

	protected virtual void Start()
	{
		if (ServerRoomManager.lastRequest != null)
		{
			var req = ServerRoomManager.lastRequest;
			ServerRoomManager.lastRequest = null;
			OnGetLastReq(req);
		}
	}

	public void OnGetLastReq(ServerRoomLaunchRequest req)
	{
		request = req;
		roomName = req.roomName;
		JoinStep(string.Empty);
	}

	// Each step's success comes back here, which does the next missing one: connect, zone, room.
	void JoinStep(string s)
	{
		if (!serverConnection.connected)
		{
			serverConnection.Connect(JoinStep, OnJoinFailed);
		}
		else if (serverConnection.currentZone != request.zoneName)
		{
			if (string.IsNullOrEmpty(serverConnection.currentZone))
			{
				serverConnection.JoinZone(request.zoneName, UserStatics.username, string.Empty, JoinStep, OnJoinFailed);
			}
			else
			{
				serverConnection.LeaveZone(JoinStep, OnJoinFailed);
			}
		}
		else if (!serverConnection.currentRooms.Contains(roomName))
		{
			serverConnection.JoinRoom(roomName, room => OnJoin(), OnJoinFailed);
		}
		else
		{
			OnJoin();
		}
	}

	void OnJoinFailed(string error)
	{
		NotifyAndLeave(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage));
	}

	void OnServerMessage(string cmd, string room, SFSObject dataObj)
	{
		if (room != roomName && !string.IsNullOrEmpty(room))
		{
			return;
		}

		OnMessageFromServer(cmd, dataObj);

		if (ServerMessageReceived != null)
		{
			ServerMessageReceived(cmd, dataObj);
		}
	}

	public virtual void OnJoin()
	{
	}

	public virtual void OnMessageFromServer(string cmd, SFSObject dataObj)
	{
	}

	/// <summary>Leaves the room and goes back to the lobby scene that launched it.</summary>
	public void ConfirmLeave()
	{
		Popup.Dismiss();
		serverConnection.LeaveRoom(roomName);
		SceneManager.LoadScene(ServerRoomManager.lastLobbySceneName);
	}

	public void NotifyAndLeave(string title, string msg)
	{
		Popup.Show(title, msg, Localization.CommonStrings.ok, ConfirmLeave);
	}
}
