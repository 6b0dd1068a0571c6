namespace Poker
{
	/// <summary>
	/// A player who went all in; sideMoney is the pot of the round that player can win.
	/// </summary>
	public class BankruptPlayerData : PlayerData
	{
		public double sideMoney;

		public override string GetDumpString()
		{
			return string.Format("{0}. {1} | side money: {2}", index, username, sideMoney);
		}
	}
}
