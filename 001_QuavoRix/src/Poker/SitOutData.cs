/*
 * OnSitOutDataChanged swaps in the new array, then raises SitOutDataChanged; listeners read
 * sitOutPlayers themselves.
 */
using System;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The players sitting out.
	/// </summary>
	public class SitOutData : MonoBehaviour
	{
		static SitOutData _instance;
		public static SitOutData instance { get { if (_instance == null) _instance = FindObjectOfType<SitOutData>(); return _instance; } }

		/// <summary>
		/// Starts empty so readers can iterate before the first update.
		/// </summary>
		public string[] sitOutPlayers = new string[0];

		public event Action SitOutDataChanged;

		public void OnSitOutDataChanged(string[] players)
		{
			sitOutPlayers = players;
			if (SitOutDataChanged != null) SitOutDataChanged();
		}
	}
}
