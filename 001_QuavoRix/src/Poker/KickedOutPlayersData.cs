using System;

namespace Poker
{
	/// <summary>
	/// Tells of the players the server removed from the table at a restart.
	/// </summary>
	public class KickedOutPlayersData : UICollectionBase
	{
		static KickedOutPlayersData _instance;
		public static KickedOutPlayersData instance { get { if (_instance == null) _instance = FindObjectOfType<KickedOutPlayersData>(); return _instance; } }

		public event Action<string> PlayerKicked;

		public void FirePlayerKicked(string username)
		{
			if (PlayerKicked != null) PlayerKicked(username);
		}
	}
}
