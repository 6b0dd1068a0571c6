using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The Badugi discarding round (1 to 3) and whether players are discarding now.
	/// </summary>
	public class BadugiRoundData : MonoBehaviour
	{
		static BadugiRoundData _instance;
		public static BadugiRoundData instance { get { if (_instance == null) _instance = FindObjectOfType<BadugiRoundData>(); return _instance; } }

		public uEnum<BadugiRound, uEnumCond<BadugiRound>> currentRound;
		public uBool isDiscardingRound;
	}
}
