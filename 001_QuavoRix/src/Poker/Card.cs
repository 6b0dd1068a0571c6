using UnityEngine;

namespace Poker
{
	/// <summary>
	/// A playing card: number is the card (-1: its back, -2: no card).
	/// </summary>
	public class Card : MonoBehaviour
	{
		public uNumber number;
	}
}
