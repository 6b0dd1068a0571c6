/*
 * Links several game windows, each its own process, to one hub over local TCP. In the hub,
 * LocalTCPServers collect reports from the windows and openedRooms records which SFS room each
 * client connection shows. In a game window, localTCPClient reports joins, leaves and room
 * changes, and answers the hub's polls. Messages are string arrays: "GRM" first, then a code, then
 * an optional payload. Every second the hub polls all windows and drops entries that missed about
 * three replies in a row, leaving their rooms. OpenGameRoom brings forward a window already
 * showing the room, or queues the request and starts a new executable, which then collects the
 * request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using TMPro;

public class GameRoomsManager : MonoBehaviour {
	/// <summary>
	/// Each code value is used for only one message. Both directions share the single "GRM" root,
	/// and handlers switch on the second array element.
	/// </summary>
	private class MsgCode {
		public const string root = "GRM";

		public class ServerToClient {
			public const string Activate = "0";
			public const string GetInfo = "1";
			public const string PendingRequest = "2";
			public const string CloseWindow = "9";
		}
		public class ClientToServer {
			public const string OpenRoom = "3";
			public const string RoomJoined = "4";
			public const string RoomLeft = "5";
			public const string RoomChanged = "6";
			public const string CurrentRoomInfo = "7";
			public const string GetPendingRequest = "8";
		}
	}

	[Serializable]
	public class GameRoomsManagerMsg {
		public string sfsRoomName;
		public Action action;
		public enum Action {
			Open, Add, Remove, GetLastReq
		}

		public static GameRoomsManagerMsg FromJson(string s) {
			try {
				return JsonUtility.FromJson<GameRoomsManagerMsg>(s);
			} catch {
				return null;
			}
		}
		public string ToJson() {
			return JsonUtility.ToJson(this);
		}
	}

	/// <summary>
	/// One entry per client connection, keyed by the pair (server, client index), not by room name.
	/// </summary>
	public class OpenGameRoomsInfo {
		public string sfsRoomName;
		public LocalTCPServer localTCPServer;
		public int localTCPClientIndex;
		/// <summary>
		/// Goes up once per poll tick and down once per CurrentRoomInfo reply (not below 0). A value above 2
		/// means the window has missed about three polls in a row.
		/// </summary>
		public byte wastedResponse;
	}

	/// <summary>
	/// Used last-in, first-out: the newest queued request is the first one handed to a newly
	/// started window.
	/// </summary>
	public static List<TableRequestData> pendingRequests = new List<TableRequestData>();
	private static GameRoomsManager _instance;
	/// <summary>
	/// Looked up lazily from the scene. The static helpers below assume a manager exists.
	/// </summary>
	private static GameRoomsManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<GameRoomsManager>();
			}
			return _instance;
		}
	}

	public ServerConnection gameroomConnection;
	public ServerConnection tournaemntGameRoomConnection;
	public LocalTCPServer[] localTCPServers = new LocalTCPServer[0];
	public LocalTCPClient localTCPClient;
	public List<OpenGameRoomsInfo> openedRooms = new List<OpenGameRoomsInfo>();
	public GameRoom gameroom;
	public TextMeshProUGUI debugText;

	void OnEnable() {
		foreach (var item in localTCPServers) {
			item.ArrayMessageReceivedFromClient += GameRoomsManager_MessageReceivedFromClient;
		}
		if (localTCPClient != null) {
			localTCPClient.ArrayMessageReceived += LocalTCPClient_MessageReceived;
		}
		StartCoroutine("GetInfo_c");
	}
	void OnDisable() {
		foreach (var item in localTCPServers) {
			item.ArrayMessageReceivedFromClient -= GameRoomsManager_MessageReceivedFromClient;
		}
		if (localTCPClient != null) {
			localTCPClient.ArrayMessageReceived -= LocalTCPClient_MessageReceived;
		}
	}
	void GameRoomsManager_MessageReceivedFromClient(string[] strings, int clientIndex, LocalTCPServer server) {
		if (strings[0].Equals(MsgCode.root)) {
			OpenGameRoomsInfo findInfo = null;
			switch (strings[1]) {
				// Adds a new entry or updates an existing one, so a window that reports a join
				// twice keeps a single entry.
				case MsgCode.ClientToServer.RoomJoined:
					findInfo = FindRoom(server, clientIndex);
					bool isNewEntry = false;
					if (findInfo == null) {
						findInfo = new OpenGameRoomsInfo();
						isNewEntry = true;
					}
					findInfo.localTCPServer = server;
					findInfo.localTCPClientIndex = clientIndex;
					findInfo.sfsRoomName = strings[2];
					if (isNewEntry) {
						openedRooms.Add(findInfo);
					}
					break;
				case MsgCode.ClientToServer.RoomLeft:
					findInfo = FindRoom(server, clientIndex);
					if (findInfo != null) {
						openedRooms.Remove(findInfo);
					}
					break;
				case MsgCode.ClientToServer.RoomChanged:
					findInfo = FindRoom(server, clientIndex);
					if (findInfo != null) {
						// Finds the other windows already showing the target room and tells each
						// one to close. This runs before the sender's entry is renamed, so one
						// room ends up in one window.
						var rooms = FindRooms(strings[2]);
						for (int i = 0; i < rooms.Count; i++) {
							rooms[i].localTCPServer.SendArray(rooms[i].localTCPClientIndex, MsgCode.root, MsgCode.ServerToClient.CloseWindow);
						}
						findInfo.sfsRoomName = strings[2];
					}
					break;
				case MsgCode.ClientToServer.CurrentRoomInfo:
					findInfo = FindRoom(server, clientIndex);
					if (findInfo == null) {
						findInfo = new OpenGameRoomsInfo();
					}
					findInfo.sfsRoomName = strings[2];
					// Each reply cancels one poll tick. The floor at 0 keeps the byte from
					// wrapping to 255.
					if (findInfo.wastedResponse > 0) findInfo.wastedResponse--;
					break;
				case MsgCode.ClientToServer.GetPendingRequest:
					// Hands out the newest pending request and removes it from the list (an empty one when none is left).
					var lastReq = pendingRequests.Count > 0 ? pendingRequests[pendingRequests.Count - 1] : new TableRequestData();
					if (pendingRequests.Count > 0) pendingRequests.RemoveAt(pendingRequests.Count - 1);
					server.SendArray(clientIndex, MsgCode.root, MsgCode.ServerToClient.PendingRequest, lastReq.ToJson());
					break;
				case MsgCode.ClientToServer.OpenRoom:
					// Ignores payloads that fail to parse or have an empty room name.
					var req = TableRequestData.FromJson(strings[2]);
					if (req != null && !string.IsNullOrEmpty(req.roomName)) {
						OpenGameRoom(req);
					}
					break;
				default:
					break;
			}

			UpdateDebugText();
		}
	}
    /// <summary>
    /// The game-window side, which reacts to the hub's commands.
    /// </summary>
    private void LocalTCPClient_MessageReceived(string[] obj) {
		if (obj[0].Equals(MsgCode.root)) {
			switch (obj[1]) {
				case MsgCode.ServerToClient.Activate:
					WindowsUtility.BringToForeground();
					break;
				case MsgCode.ServerToClient.CloseWindow:
					gameroom.Exit(false);
					break;
				case MsgCode.ServerToClient.GetInfo:
					if (gameroom != null) {
						localTCPClient.SendArray(MsgCode.root, MsgCode.ClientToServer.CurrentRoomInfo, gameroom.sfsRoomName);
					}
					break;
				case MsgCode.ServerToClient.PendingRequest:
					var req = TableRequestData.FromJson(obj[2]);
					if (req == null) req = new TableRequestData();
					// The callback fires at most once and is then cleared, so a late or repeated
					// reply is not delivered again.
					if (getLastPendinRequestCallback != null) {
						getLastPendinRequestCallback(req);
					}
					getLastPendinRequestCallback = null;
					break;
				default:
					break;
			}
			UpdateDebugText();
		}
	}

	/// <summary>
	/// The sweep comes before the new poll. Example: a silent window goes 0→1→2→3 over three ticks
	/// and is removed on the fourth. A window that replies each second moves 1→0 and is kept.
	/// </summary>
	System.Collections.IEnumerator GetInfo_c() {
		while (true) {
			//Remove room requests that are not responding.
			for (int i = openedRooms.Count - 1; i >= 0; i--) {
				if (openedRooms[i].wastedResponse > 2) {
					// The room is left on both connections (each that is assigned) because the entry does
					// not record which of the two joined it.
					if (gameroomConnection != null) gameroomConnection.LeaveRoom(openedRooms[i].sfsRoomName);
					if (tournaemntGameRoomConnection != null) tournaemntGameRoomConnection.LeaveRoom(openedRooms[i].sfsRoomName);
					openedRooms.RemoveAt(i);
				}
			}

			//Add this room request to counter for those who would not respond.
			foreach (var serv in localTCPServers) {
				serv.SendArray(MsgCode.root, MsgCode.ServerToClient.GetInfo);
				for (int i = 0; i < openedRooms.Count; i++) {
					if (openedRooms[i].localTCPServer == serv) {
						openedRooms[i].wastedResponse++;
					}
				}
			}

			UpdateDebugText();
			yield return new WaitForSeconds(1f);
		}
	}

	private OpenGameRoomsInfo FindRoom(LocalTCPServer server, int clientIndex) {
		foreach (var info in openedRooms) {
			if (info.localTCPServer == server && info.localTCPClientIndex == clientIndex) {
				return info;
			}
		}
		return null;
	}
	private List<OpenGameRoomsInfo> FindRooms(string roomName) {
		List<OpenGameRoomsInfo> res = new List<OpenGameRoomsInfo>();
		foreach (var info in openedRooms) {
			if (info.sfsRoomName.Equals(roomName)) {
				res.Add(info);
			}
		}
		return res;
	}

	/// <summary>
	/// In a game window, the request is only forwarded to the hub. The hub decides whether to reuse
	/// a window or start a new one.
	/// </summary>
	public static void OpenGameRoom(TableRequestData reqData) {
		Logs.Add.Info("OpenGameRoom: " + true + "\n" + reqData.ToJson());
		if (instance.localTCPClient != null) {
			instance.localTCPClient.SendArray(MsgCode.root, MsgCode.ClientToServer.OpenRoom, reqData.ToJson());
			return;
		}

		//Check if the same room is Open ==================================
		for (int i = 0; i < instance.openedRooms.Count; i++) {
			if (instance.openedRooms[i].sfsRoomName.Equals(reqData.roomName)) {
				// SendArray reports whether delivery succeeded. If it fails, the entry is treated
				// as a dead window: its room is left and the entry removed, and a new window is
				// then started.
				bool actionSucceeded = instance.openedRooms[i].localTCPServer.SendArray(instance.openedRooms[i].localTCPClientIndex, MsgCode.root, MsgCode.ServerToClient.Activate);
				if (actionSucceeded) {
					return;
				}
				try {
					if (instance.gameroomConnection != null) {
						instance.gameroomConnection.LeaveRoom(instance.openedRooms[i].sfsRoomName);
					}
					if (instance.tournaemntGameRoomConnection != null) {
						instance.tournaemntGameRoomConnection.LeaveRoom(instance.openedRooms[i].sfsRoomName);
					}
				} catch { }
				instance.openedRooms.RemoveAt(i);
				break;
			}
		}

		// A request for a room that is already queued does not start a second process.
		for (int i = 0; i < pendingRequests.Count; i++) {
			if (pendingRequests[i].roomName.Equals(reqData.roomName)) {
				return;
			}
		}
		pendingRequests.Add(reqData);

		// The new window is expected to ask for its request through GetLastPendinRequest.
		Application.OpenURL(string.Format("file:///{0}/PokerRoom.exe", WindowsUtility.ExecutingPath));
	}

	static Action<TableRequestData> getLastPendinRequestCallback = null;
	/// <summary>
	/// Only one callback slot exists. A second call before the reply replaces the first callback.
	/// </summary>
	public static void GetLastPendinRequest(Action<TableRequestData> callback) {
		Logs.Add.Info("MultiWindowSupported " + true);
		getLastPendinRequestCallback = callback;
		instance.localTCPClient.SendArray(MsgCode.root, MsgCode.ClientToServer.GetPendingRequest);
	}

	/// <summary>
	/// These three notify the hub of join, leave and room change. They require localTCPClient, so
	/// they run only in game windows.
	/// </summary>
	public static void AddOpenedGameRoom(string sfsRoomName) {
		instance.localTCPClient.SendArray(MsgCode.root, MsgCode.ClientToServer.RoomJoined, sfsRoomName);
	}
	public static void RemoveOpenedGameRoom(string sfsRoomName) {
		instance.localTCPClient.SendArray(MsgCode.root, MsgCode.ClientToServer.RoomLeft, sfsRoomName);
	}
	public static void UpdateOpenedGameRoom(string sfsRoomName) {
		instance.localTCPClient.SendArray(MsgCode.root, MsgCode.ClientToServer.RoomChanged, sfsRoomName);
	}

	/// <summary>
	/// Shows, for each tracked window, the client index, room name and current missed-poll count.
	/// </summary>
	void UpdateDebugText() {
		if (debugText == null) return;
		StringBuilder sb = new StringBuilder();
		sb.Append(DateTime.Now.ToLongTimeString());
		for (int i = 0; i < openedRooms.Count; i++) {
			sb.AppendFormat("\n{0} : {1} [{2}]", openedRooms[i].localTCPClientIndex, openedRooms[i].sfsRoomName, openedRooms[i].wastedResponse);
		}
		debugText.text = sb.ToString();
	}
}
