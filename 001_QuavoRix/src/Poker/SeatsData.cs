using System;
using System.Collections.Generic;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The places of the table in order, and the players who left or joined the game.
	/// </summary>
	public class SeatsData : PlayersData<SeatData>
	{
		static SeatsData _instance;
		public static SeatsData instance { get { if (_instance == null) _instance = FindObjectOfType<SeatsData>(); return _instance; } }

		public event Action<List<string>> PlayersLeftGame;
		public event Action<List<string>> PlayersJoinedGame;

		public SeatData GetUserData(int i)
		{
			return GetItem<SeatData>(i);
		}

		public void FirePlayersLeftGame(List<string> usernames)
		{
			if (PlayersLeftGame != null) PlayersLeftGame(usernames);
		}

		public void FirePlayersJoinedGame(List<string> usernames)
		{
			if (PlayersJoinedGame != null) PlayersJoinedGame(usernames);
		}
	}
}
