using System;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The jackpot's amount, and JackpotHit with its winners and the amount won.
	/// </summary>
	public class JackpotData : MonoBehaviour
	{
		static JackpotData _instance;
		public static JackpotData instance { get { if (_instance == null) _instance = FindObjectOfType<JackpotData>(); return _instance; } }

		public uNumber jackpotAmount;

		public event Action<string[], double> JackpotHit;

		public void FireJackpotHit(string[] winners, double amount)
		{
			if (JackpotHit != null) JackpotHit(winners, amount);
		}
	}
}
