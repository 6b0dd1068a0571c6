using System;

namespace Poker
{
	/// <summary>
	/// Seven card stud: the players' cards, the boss player (who deals first), the player of the new card, and
	/// the rounds of discarding (four-card game) and of choosing the card to turn face up.
	/// </summary>
	public class SevenStudCardsData : CardsData<SevenStudPlayerCardsData>
	{
		static SevenStudCardsData _instance;
		public static SevenStudCardsData instance { get { if (_instance == null) _instance = FindObjectOfType<SevenStudCardsData>(); return _instance; } }

		public uString bossPlayer;
		public uString firstCardPlayer;
		public uBool isFourCardGame;
		public uProcessState discardingRoundState;
		public uProcessState faceUpRoundState;

		/// <summary>username, turn in the deal, index of the new card.</summary>
		public event Action<string, int, int> NewCardDistributed;
		public event Action<string, int> CardDiscarded;
		public event Action<string, int> CardFacedUp;

		protected override string firstPlayer { get { return bossPlayer.Value; } }

		public void FireNewCardDistributedEvents()
		{
			InDealOrder(firstCardPlayer.Value, (d, i) => { if (NewCardDistributed != null) NewCardDistributed(d.username, i, d.cards.Length - 1); });
		}

		public void FireCardDiscardedEvent(string username, int card)
		{
			if (CardDiscarded != null) CardDiscarded(username, card);
		}

		public void FireCardFacedUpEvent(string username, int card)
		{
			if (CardFacedUp != null) CardFacedUp(username, card);
		}
	}
}
