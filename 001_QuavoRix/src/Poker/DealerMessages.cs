namespace Poker
{
	/// <summary>
	/// The dealer's messages of the table (what each player did).
	/// </summary>
	public class DealerMessages : UICollectionBase
	{
		static DealerMessages _instance;
		public static DealerMessages instance { get { if (_instance == null) _instance = FindObjectOfType<DealerMessages>(); return _instance; } }
	}
}
