using System;

namespace Poker
{
	/// <summary>
	/// The results of the hand; WinnersAnnounced tells that they are complete.
	/// </summary>
	public class WinnersData : PlayersData<WinnerData>
	{
		static WinnersData _instance;
		public static WinnersData instance { get { if (_instance == null) _instance = FindObjectOfType<WinnersData>(); return _instance; } }

		public event Action WinnersAnnounced;

		public void FireWinnersAnnounced()
		{
			if (WinnersAnnounced != null) WinnersAnnounced();
		}
	}
}
