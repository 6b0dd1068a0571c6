using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The table's stakes and rules as shown to the players.
	/// </summary>
	public class TableDetailsGlobal : MonoBehaviour
	{
		static TableDetailsGlobal _instance;
		public static TableDetailsGlobal instance { get { if (_instance == null) _instance = FindObjectOfType<TableDetailsGlobal>(); return _instance; } }

		public uNumber smallBlind;
		public uNumber bigBlind;
		public uNumber ante;
		public uBool isSevenStudFourCardTable;
		public uNumber maxPlayers;
		public uString speed;
		public uString limit;
	}
}
