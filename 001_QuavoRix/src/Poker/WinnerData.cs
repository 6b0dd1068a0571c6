namespace Poker
{
	/// <summary>
	/// A player's result of the hand: the pots won, the amount won less the bets (plus refunds), the hand.
	/// </summary>
	public class WinnerData : PlayerData
	{
		public bool isMainPotWinner;
		public bool isSidePotWinner;
		public double netAmount;
		public double awardedPotAmount;
		public string handRank;

		public override string GetDumpString()
		{
			return string.Format("{0}. {1} | main: {2} | side: {3} | net: {4} | awarded: {5} | {6}", index, username, isMainPotWinner, isSidePotWinner, netAmount, awardedPotAmount, handRank);
		}
	}
}
