// Stand-in for the SmartFoxServer client API: rooms and users.
using System.Collections.Generic;

namespace Sfs2X.Entities
{
	public class User
	{
		public int Id { get; }
		public string Name { get; }

		internal User(int id, string name) { Id = id; Name = name; }

		public override string ToString() { return "[User: " + Name + ", Id: " + Id + "]"; }
	}

	public class SFSUser : User
	{
		internal SFSUser(int id, string name) : base(id, name) { }
	}

	public class Room
	{
		public int Id { get; }
		public string Name { get; }
		internal readonly string Zone;
		public List<User> UserList { get; } = new List<User>();
		public int UserCount { get { return UserList.Count; } }

		internal Room(int id, string name, string zone) { Id = id; Name = name; Zone = zone; }

		public override string ToString() { return "[Room: " + Name + ", Id: " + Id + "]"; }
	}
}
