// Stand-in for the game server (SmartFox side only), in-process and shared by every SmartFox client of the process:
// connection, login to zones, rooms with their users, public messages, ping "P". Other extension requests are
// recorded; the game's answers are supplied by the run (Reply, Push), a request without one gets no answer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X.Server
{
	public class RecordedRequest
	{
		public string User, Zone, Room, Cmd;
		public ISFSObject Params;

		public override string ToString() { return Cmd + " (" + User + ", " + Zone + ", " + Room + ")\n" + Params?.GetDump(); }
	}

	public static class GameServer
	{
		public static string host = "127.0.0.1";
		public static int port = 9933;
		public static List<RecordedRequest> Requests { get; } = new List<RecordedRequest>();

		static readonly object gate = new object();
		static readonly List<SmartFox> clients = new List<SmartFox>();
		static readonly Dictionary<string, List<Room>> zones = new Dictionary<string, List<Room>>();
		static readonly Dictionary<string, string> replies = new Dictionary<string, string>();
		static int userIds, roomIds, guests;

		/// <summary>Every later extension request cmd is answered with these params, to the requesting client.</summary>
		public static void Reply(string cmd, string json) { lock (gate) replies[cmd] = json; }

		/// <summary>Sends cmd with these params to every connected client, or to those in the room named room.</summary>
		public static void Push(string cmd, string json, string room = null)
		{
			lock (gate)
				foreach (var c in clients)
				{
					var r = room == null ? null : c.JoinedRooms.Find(x => x.Name == room);
					if (room == null || r != null) c.Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", FromJson(json), "room", r);
				}
		}

		/// <summary>Every client gets CONNECTION_LOST with reason "unknown".</summary>
		public static void DropConnections() { lock (gate) foreach (var c in clients.ToArray()) Drop(c, "unknown"); }

		/// <summary>Forgets clients (silently disconnected), zones, replies and requests; host and port stay.</summary>
		public static void Reset()
		{
			lock (gate)
			{
				foreach (var c in clients) { c.IsConnected = false; c.MySelf = null; c.CurrentZone = null; c.JoinedRooms.Clear(); }
				clients.Clear(); zones.Clear(); replies.Clear(); Requests.Clear();
				userIds = roomIds = guests = 0;
			}
		}

		internal static void Connect(SmartFox c, string h, int p)
		{
			lock (gate)
			{
				if (h != host || p != port) { c.Enqueue(SFSEvent.CONNECTION, "success", false, "errorMessage", "Connection refused: " + h + ":" + p); return; }
				if (!c.IsConnected) clients.Add(c);
				c.IsConnected = true;
				c.Enqueue(SFSEvent.CONNECTION, "success", true);
			}
		}

		internal static void Drop(SmartFox c, string reason)
		{
			lock (gate)
			{
				if (!c.IsConnected) return;
				Logout(c);
				clients.Remove(c);
				c.IsConnected = false;
				c.Enqueue(SFSEvent.CONNECTION_LOST, "reason", reason);
			}
		}

		internal static Room FindRoom(string zone, object id)
		{
			lock (gate)
				return zone != null && zones.TryGetValue(zone, out var rooms) ? rooms.Find(r => id is int n ? r.Id == n : r.Name == id as string) : null;
		}

		static IEnumerable<SmartFox> In(Room room) { return clients.Where(c => c.JoinedRooms.Contains(room)).ToArray(); }

		static void Leave(SmartFox c, Room room)
		{
			foreach (var o in In(room)) o.Enqueue(SFSEvent.USER_EXIT_ROOM, "user", c.MySelf, "room", room);
			room.UserList.Remove(c.MySelf);
			c.JoinedRooms.Remove(room);
		}

		static void Logout(SmartFox c)
		{
			foreach (var r in c.JoinedRooms.ToArray()) Leave(c, r);
			c.MySelf = null;
			c.CurrentZone = null;
		}

		internal static void Handle(SmartFox c, IRequest request)
		{
			lock (gate)
			{
				if (!c.IsConnected) return;
				switch (request)
				{
					case ExtensionRequest r when r.Cmd == "P":
						c.Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", "P", "params", new SFSObject(), "room", r.Room);
						break;
					case ExtensionRequest r:
						Requests.Add(new RecordedRequest { User = c.MySelf?.Name, Zone = c.CurrentZone, Room = r.Room?.Name, Cmd = r.Cmd, Params = r.Params });
						if (replies.TryGetValue(r.Cmd, out var json)) c.Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", r.Cmd, "params", FromJson(json), "room", r.Room);
						break;
					case LoginRequest r:
						// Any non-empty zone name is accepted with no setup, while a real
						// SmartFoxServer answers LOGIN_ERROR for a zone it does not host.
						if (string.IsNullOrEmpty(r.ZoneName)) { c.Enqueue(SFSEvent.LOGIN_ERROR, "errorMessage", "No zone given"); break; }
						Logout(c);
						c.MySelf = new SFSUser(++userIds, string.IsNullOrEmpty(r.UserName) ? "Guest#" + ++guests : r.UserName);
						c.CurrentZone = r.ZoneName;
						c.Enqueue(SFSEvent.LOGIN, "user", c.MySelf, "zone", r.ZoneName);
						break;
					case LogoutRequest _:
						var zone = c.CurrentZone;
						Logout(c);
						c.Enqueue(SFSEvent.LOGOUT, "zoneName", zone);
						break;
					case JoinRoomRequest r:
						Join(c, r);
						break;
					case LeaveRoomRequest r:
						var left = r.Room ?? c.LastJoinedRoom;
						if (left != null && c.JoinedRooms.Contains(left)) Leave(c, left);
						break;
					case PublicMessageRequest r:
						var to = r.Room ?? c.LastJoinedRoom;
						if (to != null && c.JoinedRooms.Contains(to))
							foreach (var o in In(to)) o.Enqueue(SFSEvent.PUBLIC_MESSAGE, "sender", c.MySelf, "message", r.Message, "room", to, "data", r.Params);
						break;
					case SubscribeRoomGroupRequest r:
						// The event carries only groupId, for any group name, while the real event
						// also lists the group's rooms under newRooms.
						c.Enqueue(SFSEvent.ROOM_GROUP_SUBSCRIBE, "groupId", r.GroupId);
						break;
				}
			}
		}

		static void Join(SmartFox c, JoinRoomRequest r)
		{
			if (c.MySelf == null) { c.Enqueue(SFSEvent.ROOM_JOIN_ERROR, "user", null, "errorMessage", "Not logged in"); return; }
			var room = FindRoom(c.CurrentZone, r.Id);
			// A name that matches no room creates a room in the current zone, which is then
			// joined, where a real SmartFoxServer answers ROOM_JOIN_ERROR; a numeric id never
			// creates a room.
			if (room == null && r.Id is string name)
			{
				if (!zones.TryGetValue(c.CurrentZone, out var rooms)) zones[c.CurrentZone] = rooms = new List<Room>();
				rooms.Add(room = new Room(++roomIds, name, c.CurrentZone));
			}
			if (room == null) { c.Enqueue(SFSEvent.ROOM_JOIN_ERROR, "user", c.MySelf, "errorMessage", "Room not found: " + r.Id); return; }
			if (c.JoinedRooms.Contains(room)) { c.Enqueue(SFSEvent.ROOM_JOIN_ERROR, "user", c.MySelf, "errorMessage", "User already joined in Room " + room.Name); return; }
			if (r.LeaveOldRoom)
			{
				var old = r.RoomIdToLeave == null || r.RoomIdToLeave == -1 ? c.LastJoinedRoom : c.JoinedRooms.Find(x => x.Id == r.RoomIdToLeave);
				if (old != null) Leave(c, old);
			}
			foreach (var o in In(room)) o.Enqueue(SFSEvent.USER_ENTER_ROOM, "user", c.MySelf, "room", room);
			room.UserList.Add(c.MySelf);
			c.JoinedRooms.Add(room);
			c.Enqueue(SFSEvent.ROOM_JOIN, "room", room);
		}

		/// <summary>JSON object to SFSObject: whole numbers Int (Long when too big), decimals Double, strings, booleans,
		/// objects SFSObject, arrays typed (int[], long[], double[], string[], bool[], SFSObject[]); null values are left out.</summary>
		public static ISFSObject FromJson(string json)
		{
			using (var doc = JsonDocument.Parse(string.IsNullOrWhiteSpace(json) ? "{}" : json)) return Obj(doc.RootElement);
		}

		static SFSObject Obj(JsonElement e)
		{
			var o = new SFSObject();
			foreach (var p in e.EnumerateObject())
				if (p.Value.ValueKind != JsonValueKind.Null) o.Put(p.Name, Value(p.Value));
			return o;
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Number: return e.TryGetInt32(out var i) ? i : e.TryGetInt64(out var l) ? (object) l : e.GetDouble();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.True: case JsonValueKind.False: return e.GetBoolean();
				case JsonValueKind.Object: return Obj(e);
				case JsonValueKind.Array:
					var items = e.EnumerateArray().Select(Value).ToArray();
					if (items.Length == 0) return new object[0];
					if (items.All(x => x is int)) return items.Cast<int>().ToArray();
					if (items.All(x => x is int || x is long)) return items.Select(Convert.ToInt64).ToArray();
					if (items.All(x => x is int || x is long || x is double)) return items.Select(Convert.ToDouble).ToArray();
					if (items.All(x => x is string)) return items.Cast<string>().ToArray();
					if (items.All(x => x is bool)) return items.Cast<bool>().ToArray();
					if (items.All(x => x is SFSObject)) return items.Cast<SFSObject>().ToArray();
					break;
			}
			throw new ArgumentException("JSON value not supported: " + e.GetRawText());
		}
	}
}
