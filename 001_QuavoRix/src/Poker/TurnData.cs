using UnityEngine;

namespace Poker
{
	/// <summary>
	/// Whose turn it is and what that player may do (standard rules).
	/// </summary>
	public class TurnData : MonoBehaviour
	{
		static TurnData _instance;
		public static TurnData instance { get { if (_instance == null) _instance = FindObjectOfType<TurnData>(); return _instance; } }

		public uNumber turnTimeElapsed;
		public uNumber turnDuration;
		public uBool bankruptcyCall;
		public uBool raiseAllowed;
		public uBool checkAllowed;
		public uBool isBet;
		public uNumber bringInValue;
		public uNumber currentBet;
		public uBool twoBetAllowed;
		public uNumber minRaiseValue;
		public uNumber maxRaiseValue;
		public uBool bringInAllowed;
		public uBool foldAllowed;
		public uString turnPlayer;
	}
}
