namespace Poker
{
	/// <summary>
	/// An entry of a table collection that belongs to one player.
	/// </summary>
	[System.Serializable]
	public class PlayerData : UICollectionItemDataBase
	{
		public string username;

		public override string GetDumpString()
		{
			return string.Format("{0}. {1}", index, username);
		}
	}
}
