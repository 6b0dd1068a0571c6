using System;

namespace Poker
{
	/// <summary>
	/// The players' cards of a game variant and the deal: CardDistributed tells each player's turn in the deal
	/// (0 for the first player), CardsOpened when a player's cards are shown (order: the turn in the reveal).
	/// </summary>
	public class CardsData<T> : PlayersData<T> where T : PlayerCardsData, new()
	{
		public float distributeAnimationDuration;
		public uBool cardsDistributed;
		public string distributionStartPlayer = string.Empty;

		public event Action<string, int> CardDistributed;
		public event Action<string, int> CardsOpened;

		protected virtual string firstPlayer { get { return distributionStartPlayer; } }

		/// <summary>The players in the order of the deal, from the first player round the table.</summary>
		protected void InDealOrder(string first, Action<T, int> act)
		{
			var start = GetItem(first);
			int n = list.Count, s = start == null ? 0 : start.index;
			for (int i = 0; i < n; i++)
				act(GetItem<T>((s + i) % n), i);
		}

		public void FireCardDistributedEvents()
		{
			InDealOrder(firstPlayer, (d, i) => { if (CardDistributed != null) CardDistributed(d.username, i); });
		}

		public void FireCardsOpenedEvent(string username, int order)
		{
			if (CardsOpened != null) CardsOpened(username, order);
		}
	}
}
