/*
 * Holds one entry per all-in player, found through a lazily located scene instance.
 */
namespace Poker
{
	public class BankruptPlayersData : PlayersData<BankruptPlayerData>
	{
		static BankruptPlayersData _instance;
		public static BankruptPlayersData instance { get { if (_instance == null) _instance = FindObjectOfType<BankruptPlayersData>(); return _instance; } }
	}
}
