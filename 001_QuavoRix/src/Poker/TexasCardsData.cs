using System;

namespace Poker
{
	/// <summary>
	/// Texas hold'em: the players' hole cards and the five community cards (-2: not on the table).
	/// </summary>
	public class TexasCardsData : CardsData<TexasPlayerCardsData>
	{
		static TexasCardsData _instance;
		public static TexasCardsData instance { get { if (_instance == null) _instance = FindObjectOfType<TexasCardsData>(); return _instance; } }

		public uNumber[] communityCards = { new uNumber(), new uNumber(), new uNumber(), new uNumber(), new uNumber() };

		public event Action FlopCardDistributed;
		public event Action TurnCardDistributed;
		public event Action RiverCardDistributed;
		public event Action ShowdownCardsOpened;

		public void FireHoleCardDistributedEvents()
		{
			FireCardDistributedEvents();
		}

		public void FireFlopCardDistributedEvent()
		{
			if (FlopCardDistributed != null) FlopCardDistributed();
		}

		public void FireTurnCardDistributedEvent()
		{
			if (TurnCardDistributed != null) TurnCardDistributed();
		}

		public void FireRiverCardDistributedEvent()
		{
			if (RiverCardDistributed != null) RiverCardDistributed();
		}

		/// <summary>All players' cards are shown before the board is complete (all in).</summary>
		public void FireShowdownCardsOpenedEvent()
		{
			if (ShowdownCardsOpened != null) ShowdownCardsOpened();
		}
	}
}
