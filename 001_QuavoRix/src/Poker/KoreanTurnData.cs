using UnityEngine;

namespace Poker
{
	/// <summary>
	/// Whose turn it is and the moves (with their amounts) that player may make under Korean betting rules.
	/// </summary>
	public class KoreanTurnData : MonoBehaviour
	{
		static KoreanTurnData _instance;
		public static KoreanTurnData instance { get { if (_instance == null) _instance = FindObjectOfType<KoreanTurnData>(); return _instance; } }

		public uNumber turnTimeElapsed;
		public uNumber turnDuration;
		public uBool checkAllowed;
		public uBool foldAllowed;
		public uBool anteAllowed;
		public uNumber anteAmt;
		public uBool doubleAllowed;
		public uNumber doubleAmt;
		public uBool betAllowed;
		public uNumber betAmt;
		public uBool callAllowed;
		public uNumber callAmt;
		public uBool halfRaiseAllowed;
		public uNumber halfRaiseAmt;
		public uBool fullRaiseAllowed;
		public uNumber fullRaiseAmt;
		public uBool bankruptcyCall;
		public uBool isFirstBet;
		public uNumber allowedBetType;
		public uBool allInAllowed;
		public uString turnPlayer;
	}
}
