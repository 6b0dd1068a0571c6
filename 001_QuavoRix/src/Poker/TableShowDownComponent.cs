using UnityEngine;

namespace Poker
{
	/// <summary>
	/// Plays the table's showdown when all players' cards are shown before the last betting round.
	/// </summary>
	public class TableShowDownComponent : MonoBehaviour
	{
		static TableShowDownComponent _instance;
		public static TableShowDownComponent instance { get { if (_instance == null) _instance = FindObjectOfType<TableShowDownComponent>(); return _instance; } }

		public uAnimatorPlayer showDownAnimation;

		public static void TurnShowDownAction()
		{
			if (instance != null && instance.showDownAnimation != null) instance.showDownAnimation.Play();
		}
	}
}
