/*
 * Keeps the program's server state in statics and routes each static call to the abstract
 * *Definition of one SFS component. Implementations report back through the protected Fire
 * methods, which update currentRoom and raise the static events. Logout and LeaveRoom also clear
 * currentRoom, on success only. An SFS component has to exist in the scene, because the statics
 * reach it through current.
 */
using System;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using UnityEngine;

/// <summary>
/// Server layer facade. The statics are what the rest of the program calls; each hands on to the
/// *Definition of the current implementation (SFS_Online).
/// </summary>
public abstract class SFS : MonoBehaviour
{
	public static bool connectedToServer;
	public static bool loggedIn;
	public static string loggedInUsername = string.Empty;
	public static string loggedInPassword = string.Empty;
	public static string currentZone = string.Empty;

	// The room last joined; cleared on leave, logout and connection loss.
	public static Room currentRoom { get; private set; }

	/// <summary>
	/// Gives an empty string rather than null when no room is current, so callers can compare names
	/// directly.
	/// </summary>
	public static string currentRoomName { get { return currentRoom == null ? string.Empty : currentRoom.Name; } }

	/// <summary>
	/// Each read builds a new SFSObject, so callers never share or mutate one instance.
	/// </summary>
	public static SFSObject EmptySFSObject { get { return new SFSObject(); } }

	static SFS _current;

	/// <summary>
	/// Awake normally sets the field. A call made before any Awake searches the scene for the first
	/// active SFS, and if there is none it stays null and the calling static throws.
	/// </summary>
	public static SFS current
	{
		get
		{
			if (_current == null)
			{
				_current = FindObjectOfType<SFS>();
			}

			return _current;
		}
	}

	/// <summary>
	/// Only SFS itself can raise these events, so subclasses go through the Fire methods. Being
	/// static, they keep a destroyed subscriber that never unsubscribed.
	/// </summary>
	public static event Action<string, SFSObject> ExtensionResponseReceived;
	public static event Action<Room> OnRoomJoined;
	public static event Action<Room> OnRoomPlayersUpdated;
	public static event Action<string, string> OnNewPublicMessage;
	public static event Action<string> ConnectionToServerLost;

	/// <summary>
	/// With more than one SFS, the last one to wake becomes the target of every static call.
	/// </summary>
	protected void Awake()
	{
		_current = this;
	}

	public abstract void ConnectDefinition(Action successCallBack = null, Action<string> failureCallBack = null);
	public abstract void DisconnectDefinition(Action<string> successCallBack);
	public abstract void LoginDefinition(string username, string password, string zone, Action successCallBack = null, Action<string> failureCallBack = null);
	public abstract void LogoutDefinition(Action successCallBack = null, Action<string> failureCallBack = null);
	public abstract void SwitchZoneDefinition(string zone, Action successCallBack = null, Action<string> failureCallBack = null);
	public abstract void SwitchRoomDefinition(string room, Action successCallBack = null, Action failureCallBack = null);
	public abstract void JoinRoomDefinition(string room, string pass = "", bool leaveOldRoom = false, Action successCallBack = null, Action<string> failureCallBack = null);
	public abstract void LeaveRoomDefinition(Action successCallBack = null, Action failureCallBack = null);
	public abstract void SendExtensionRequestDefinition(string cmd, ISFSObject parameters);
	public abstract void SendExtensionRequestDefinition(string cmd, string room, ISFSObject parameters);
	public abstract void ExtensionCallDefinition(string cmd, SFSObject parameters, Action<SFSObject> successCallback, Action<string> failureCallback);
	public abstract void SendNewPublicMessageDefinition(string msg);
	public abstract void SendNewPublicMessageDefinition(string msg, string roomName);

	/// <summary>
	/// Connect, Login and the other plain wrappers pass the callbacks on untouched, so a null
	/// callback reaches the definition as null.
	/// </summary>
	public static void Connect(Action successCallBack = null, Action<string> failureCallBack = null)
	{
		current.ConnectDefinition(successCallBack, failureCallBack);
	}

	// The definition reports the end of the disconnect with a reason; it goes to successCallBack.
	public static void Disconnect(Action successCallBack = null, Action<string> failureCallBack = null)
	{
		current.DisconnectDefinition(reason =>
		{
			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}
		});
	}

	public static void Login(string username, string password, string zone, Action successCallBack = null, Action<string> failureCallBack = null)
	{
		current.LoginDefinition(username, password, zone, successCallBack, failureCallBack);
	}

	public static void Logout(Action successCallBack = null, Action<string> failureCallBack = null)
	{
		// The room is cleared before the caller's callback runs, so that callback already sees no
		// room. A failed logout leaves currentRoom as it was.
		current.LogoutDefinition(() =>
		{
			currentRoom = null;

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}
		}, failureCallBack);
	}

	public static void SwitchZone(string zone, Action successCallBack = null, Action<string> failureCallBack = null)
	{
		current.SwitchZoneDefinition(zone, successCallBack, failureCallBack);
	}

	public static void SwitchRoom(string room, Action successCallBack = null, Action failureCallBack = null)
	{
		current.SwitchRoomDefinition(room, successCallBack, failureCallBack);
	}

	public static void LeaveRoom(Action successCallBack = null, Action failureCallBack = null)
	{
		// This follows the same order as Logout: the room is cleared on success only, ahead of the
		// caller's callback.
		current.LeaveRoomDefinition(() =>
		{
			currentRoom = null;

			if (successCallBack != null)
			{
				successCallBack.Invoke();
			}
		}, failureCallBack);
	}

	public static void SendExtensionRequest(string cmd, ISFSObject parameters)
	{
		current.SendExtensionRequestDefinition(cmd, parameters);
	}

	public static void CallExtension(string cmd, SFSObject parameters, Action<SFSObject> successCallback, Action<string> failureCallback = null)
	{
		current.ExtensionCallDefinition(cmd, parameters, successCallback, failureCallback);
	}

	public static void FireExtensionResponseReceived(string cmd, string roomName, SFSObject dataObject)
	{
		if (ExtensionResponseReceived != null)
		{
			ExtensionResponseReceived.Invoke(cmd, dataObject);
		}
	}

	/// <summary>
	/// currentRoom is set before subscribers run, so a handler that reads currentRoom or
	/// currentRoomName sees the joined room.
	/// </summary>
	protected static void FireRoomJoinedEvent(Room room)
	{
		currentRoom = room;

		if (OnRoomJoined != null)
		{
			OnRoomJoined.Invoke(room);
		}
	}

	protected static void FireRoomPlayersUpdatedEvent(Room room)
	{
		if (OnRoomPlayersUpdated != null)
		{
			OnRoomPlayersUpdated.Invoke(room);
		}
	}

	protected static void FireNewPublicMessage(string sender, string msg, string roomName)
	{
		if (OnNewPublicMessage != null)
		{
			OnNewPublicMessage.Invoke(sender, msg);
		}
	}

	/// <summary>
	/// currentRoom is cleared first, so ConnectionToServerLost handlers already see no room.
	/// loggedIn and connectedToServer are left untouched.
	/// </summary>
	protected static void FireConnectionLostEvent(string reason)
	{
		currentRoom = null;

		if (ConnectionToServerLost != null)
		{
			ConnectionToServerLost.Invoke(reason);
		}
	}
}
