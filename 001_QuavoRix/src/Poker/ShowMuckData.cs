using System;

namespace Poker
{
	/// <summary>
	/// Which players show their cards, and whether the local player may choose to show or muck now.
	/// </summary>
	public class ShowMuckData : UICollectionBase
	{
		static ShowMuckData _instance;
		public static ShowMuckData instance { get { if (_instance == null) _instance = FindObjectOfType<ShowMuckData>(); return _instance; } }

		public uBool canShowOrMuck;

		/// <summary>The server's answer to the local player's choice: true shows.</summary>
		public event Action<bool> ShowMuckUpdated;

		public static bool IsPlayerShowing(string username)
		{
			var d = instance == null ? null : instance.GetItem(username);
			return d != null && d.isShowing;
		}

		ShowMuckPlayerData GetItem(string username)
		{
			for (int i = 0; i < list.Count; i++)
				if (GameStatics.CompareUsernames(GetItem<ShowMuckPlayerData>(i).username, username))
					return GetItem<ShowMuckPlayerData>(i);
			return null;
		}

		public void AddOrUpdateItem(string username, Action<ShowMuckPlayerData> act)
		{
			var d = GetItem(username);
			if (d != null)
			{
				UpdateItem<ShowMuckPlayerData>(d.index, act);
				return;
			}
			d = new ShowMuckPlayerData() { username = username };
			act(d);
			AddItem(d);
		}

		public void OnShowMuckDataUpdate(bool show)
		{
			if (ShowMuckUpdated != null) ShowMuckUpdated(show);
		}
	}
}
