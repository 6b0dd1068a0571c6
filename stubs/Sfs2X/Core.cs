// Stand-in for the SmartFoxServer client API: events and their listeners.
using System.Collections.Generic;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		public string Type { get; }
		public IDictionary<string, object> Params { get; }

		public BaseEvent(string type, IDictionary<string, object> args)
		{
			Type = type;
			Params = args ?? new Dictionary<string, object>();
		}

		public override string ToString() { return "[" + Type + "]"; }
	}

	public class SFSEvent : BaseEvent
	{
		public const string CONNECTION = "connection", CONNECTION_LOST = "connectionLost", CONNECTION_RETRY = "connectionRetry",
			CONNECTION_RESUME = "connectionResume", CRYPTO_INIT = "cryptoInit", LOGIN = "login", LOGIN_ERROR = "loginError",
			LOGOUT = "logout", ROOM_JOIN = "roomJoin", ROOM_JOIN_ERROR = "roomJoinError", ROOM_ADD = "roomAdd",
			ROOM_REMOVE = "roomRemove", USER_ENTER_ROOM = "userEnterRoom", USER_EXIT_ROOM = "userExitRoom",
			SPECTATOR_TO_PLAYER = "spectatorToPlayer", PLAYER_TO_SPECTATOR = "playerToSpectator",
			EXTENSION_RESPONSE = "extensionResponse", PUBLIC_MESSAGE = "publicMessage",
			ROOM_VARIABLES_UPDATE = "roomVariablesUpdate", USER_VARIABLES_UPDATE = "userVariablesUpdate",
			ROOM_GROUP_SUBSCRIBE = "roomGroupSubscribe", ROOM_GROUP_SUBSCRIBE_ERROR = "roomGroupSubscribeError";

		public SFSEvent(string type, IDictionary<string, object> args) : base(type, args) { }
	}
}
