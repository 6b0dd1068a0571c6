namespace Poker
{
	/// <summary>
	/// Every player's result of the last hand played.
	/// </summary>
	public class WinnersDataLastStage : UICollectionBase
	{
		static WinnersDataLastStage _instance;
		public static WinnersDataLastStage instance { get { if (_instance == null) _instance = FindObjectOfType<WinnersDataLastStage>(); return _instance; } }
	}
}
