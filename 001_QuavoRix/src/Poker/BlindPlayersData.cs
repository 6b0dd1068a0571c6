/*
 * Holds the small and big blind players' usernames and amounts; the instance property searches the
 * scene whenever no instance is cached.
 */
using UnityEngine;

namespace Poker
{
	public class BlindPlayersData : MonoBehaviour
	{
		static BlindPlayersData _instance;
		public static BlindPlayersData instance { get { if (_instance == null) _instance = FindObjectOfType<BlindPlayersData>(); return _instance; } }

		public uString smallBlindPlayer;
		public uNumber smallBlindAmount;
		public uString bigBlindPlayer;
		public uNumber bigBlindAmount;
	}
}
