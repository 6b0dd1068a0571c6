namespace Poker
{
	/// <summary>
	/// A player's cards (-1: a hidden card, -2: none dealt) and the hand they make.
	/// </summary>
	public class PlayerCardsData : PlayerData
	{
		public int[] cards;
		public string handRank;
		public int[] handRankCards;

		public override string GetDumpString()
		{
			return string.Format("{0}. {1} | cards: {2} | {3}", index, username, cards == null ? "" : string.Join(",", cards), handRank);
		}
	}
}
