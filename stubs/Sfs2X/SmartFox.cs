// Stand-in for the SmartFoxServer client API: the client. It talks to the in-process Sfs2X.Server.GameServer;
// server events wait in a queue until ProcessEvents() delivers them to the listeners.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Requests;
using Sfs2X.Server;
using Sfs2X.Util;

namespace Sfs2X
{
	public class SmartFox
	{
		readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
		readonly ConcurrentQueue<BaseEvent> queue = new ConcurrentQueue<BaseEvent>();

		/// <summary>
		/// The debug flag is ignored here, while the real client uses it to turn on its debug
		/// logging.
		/// </summary>
		public SmartFox(bool debug = false) { }

		public bool UseBlueBox { get; set; } = true;
		public bool IsConnected { get; internal set; }
		public User MySelf { get; internal set; }
		public string CurrentZone { get; internal set; }
		public List<Room> JoinedRooms { get; } = new List<Room>();
		public Room LastJoinedRoom { get { return JoinedRooms.Count == 0 ? null : JoinedRooms[JoinedRooms.Count - 1]; } }

		public void AddEventListener(string type, EventListenerDelegate listener)
		{
			if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<EventListenerDelegate>();
			list.Add(listener);
		}

		public void RemoveEventListener(string type, EventListenerDelegate listener)
		{
			if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
		}

		public void RemoveAllEventListeners() { listeners.Clear(); }

		internal void Enqueue(string type, params object[] keyValues)
		{
			var args = new Dictionary<string, object>();
			for (int i = 0; i < keyValues.Length; i += 2) args[(string) keyValues[i]] = keyValues[i + 1];
			queue.Enqueue(new SFSEvent(type, args));
		}

		public void ProcessEvents()
		{
			while (queue.TryDequeue(out var evt))
				if (listeners.TryGetValue(evt.Type, out var list))
					foreach (var l in list.ToArray()) l(evt);
		}

		public void Connect(string host, int port) { GameServer.Connect(this, host, port); }
		public void Connect(ConfigData cfg) { Connect(cfg.Host, cfg.Port); }
		public void Disconnect() { GameServer.Drop(this, "manual"); }
		public void KillConnection() { GameServer.Drop(this, "unknown"); }

		public IEnumerator InitCrypto()
		{
			// No key exchange takes place: CRYPTO_INIT reports success whenever connected, where
			// the real client fetches a key over HTTPS.
			Enqueue(SFSEvent.CRYPTO_INIT, "success", IsConnected, "errorMessage", IsConnected ? null : "Not connected");
			yield break;
		}

		public void Send(IRequest request) { GameServer.Handle(this, request); }

		public Room GetRoomByName(string name) { return GameServer.FindRoom(CurrentZone, name); }
	}
}
