using System;

namespace Poker
{
	/// <summary>
	/// A table collection with one entry per player, found by username.
	/// </summary>
	public class PlayersData<T> : UICollectionBase where T : PlayerData, new()
	{
		public T GetItem(string username)
		{
			for (int i = 0; i < list.Count; i++)
				if (GameStatics.CompareUsernames(GetItem<T>(i).username, username))
					return GetItem<T>(i);
			return null;
		}

		public bool ContainsPlayer(string username)
		{
			return GetItem(username) != null;
		}

		/// <summary>A new entry gets act applied before it is added, so ItemAdded listeners see it filled in.</summary>
		public void AddOrUpdateItem(string username, Action<T> act)
		{
			var d = GetItem(username);
			if (d != null)
			{
				UpdateItem<T>(d.index, act);
				return;
			}
			d = new T() { username = username };
			act(d);
			AddItem(d);
		}
	}
}
