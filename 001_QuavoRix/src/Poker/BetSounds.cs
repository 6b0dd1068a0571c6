using System;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The sounds of the bets: for each bet type the chips (the local player's own or others') and the voice.
	/// </summary>
	public class BetSounds : MonoBehaviour
	{
		public enum ClipType
		{
			Chips,
			ChipsMine,
			Male,
			Female
		}

		[Serializable]
		public class BetClip
		{
			public string betType;
			public ClipType type;
			public AudioClip clip;
		}

		static BetSounds _instance;
		public static BetSounds instance { get { if (_instance == null) _instance = FindObjectOfType<BetSounds>(); return _instance; } }

		public BetClip[] clips;

		/// <summary>The clip of the bet type (case ignored), else null.</summary>
		public AudioClip GetClip(string betType, ClipType type)
		{
			var c = Array.Find(clips, x => x.type == type && string.Equals(x.betType, betType, StringComparison.OrdinalIgnoreCase));
			return c == null ? null : c.clip;
		}
	}
}
