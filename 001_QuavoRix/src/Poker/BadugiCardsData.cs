using System;

namespace Poker
{
	/// <summary>
	/// Badugi: the players' four cards and the discarding turn (whose, its length and the time gone).
	/// </summary>
	public class BadugiCardsData : CardsData<BadugiPlayerCardsData>
	{
		static BadugiCardsData _instance;
		public static BadugiCardsData instance { get { if (_instance == null) _instance = FindObjectOfType<BadugiCardsData>(); return _instance; } }

		public uNumber discardingTurnDuration;
		public uNumber discardingTurnTimeElapsed;
		public uString discardingTurnPlayer;

		/// <summary>A player's cards at these indexes were replaced.</summary>
		public event Action<string, int[]> CardsReplaced;

		public void FireCardsReplacedEvent(string username, int[] replacedIndexes)
		{
			if (CardsReplaced != null) CardsReplaced(username, replacedIndexes);
		}
	}
}
