namespace Poker
{
	/// <summary>
	/// The player at one place of the table (an empty username: a free place); isPlayer is false while the
	/// player waits for the next hand.
	/// </summary>
	public class SeatData : PlayerData
	{
		public bool isPlayer;
		public string avatar;
		public double balance;

		public override string GetDumpString()
		{
			return string.Format("{0}. {1} | player: {2} | balance: {3}", index, username, isPlayer, balance);
		}
	}
}
