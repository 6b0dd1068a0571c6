/*
 * Holds the current dealer's username, reached through a lazily located scene instance.
 */
using UnityEngine;

namespace Poker
{
	public class DealerData : MonoBehaviour
	{
		static DealerData _instance;
		public static DealerData instance { get { if (_instance == null) _instance = FindObjectOfType<DealerData>(); return _instance; } }

		public uString currentDealerUsername;
	}
}
