// Stand-in for the SmartFoxServer client API: the requests a client sends (handled by Sfs2X.Server.GameServer).
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
	public interface IRequest { }

	public class ExtensionRequest : IRequest
	{
		public readonly string Cmd;
		public readonly ISFSObject Params;
		public readonly Room Room;

		public ExtensionRequest(string cmd, ISFSObject parameters, Room room = null) { Cmd = cmd; Params = parameters; Room = room; }
	}

	public class LoginRequest : IRequest
	{
		public readonly string UserName, Password, ZoneName;

		public LoginRequest(string userName, string password = "", string zoneName = null) { UserName = userName; Password = password; ZoneName = zoneName; }
	}

	public class LogoutRequest : IRequest { }

	/// <summary>Joins the room named (or numbered) id. leaveOldRoom: leaves the room roomIdToLeave first; null or -1 means the last joined room.</summary>
	public class JoinRoomRequest : IRequest
	{
		public readonly object Id;
		public readonly string Pass;
		public readonly int? RoomIdToLeave;
		public readonly bool LeaveOldRoom;

		public JoinRoomRequest(object id, string pass = null, int? roomIdToLeave = null, bool leaveOldRoom = false)
		{
			Id = id; Pass = pass; RoomIdToLeave = roomIdToLeave; LeaveOldRoom = leaveOldRoom;
		}
	}

	/// <summary>Leaves room, or the last joined room when null.</summary>
	public class LeaveRoomRequest : IRequest
	{
		public readonly Room Room;

		public LeaveRoomRequest(Room room = null) { Room = room; }
	}

	/// <summary>Sends message to everyone in room (the last joined room when null).</summary>
	public class PublicMessageRequest : IRequest
	{
		public readonly string Message;
		public readonly ISFSObject Params;
		public readonly Room Room;

		public PublicMessageRequest(string message, ISFSObject parameters = null, Room room = null) { Message = message; Params = parameters; Room = room; }
	}

	public class SubscribeRoomGroupRequest : IRequest
	{
		public readonly string GroupId;

		public SubscribeRoomGroupRequest(string groupId) { GroupId = groupId; }
	}
}
