namespace Poker
{
	/// <summary>
	/// The players who folded in this hand.
	/// </summary>
	public class FoldedPlayersData : PlayersData<FoldedPlayerData>
	{
		static FoldedPlayersData _instance;
		public static FoldedPlayersData instance { get { if (_instance == null) _instance = FindObjectOfType<FoldedPlayersData>(); return _instance; } }

		public static bool IsPlayerFolded(string username)
		{
			return instance != null && instance.ContainsPlayer(username);
		}
	}
}
