namespace Poker
{
	/// <summary>
	/// lastCards: the hand before the last replacement; discards: the number of cards replaced in each of the
	/// three discarding rounds (-1: not yet).
	/// </summary>
	public class BadugiPlayerCardsData : PlayerCardsData
	{
		public int[] lastCards;
		public int[] discards;
	}
}
