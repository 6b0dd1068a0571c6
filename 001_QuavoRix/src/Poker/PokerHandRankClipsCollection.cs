using System;
using System.Collections.Generic;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// The spoken hands: for each hand rank, a clip per top card (normal and for the winner).
	/// </summary>
	public class PokerHandRankClipsCollection : MonoBehaviour
	{
		[Serializable]
		public class CardClips
		{
			public string card;
			public AudioClip normalClip;
			public AudioClip winClip;
		}

		[Serializable]
		public class HandRankClips
		{
			public TexasHandRank handRank;
			public CardClips[] clips;
		}

		static PokerHandRankClipsCollection _instance;
		public static PokerHandRankClipsCollection instance { get { if (_instance == null) _instance = FindObjectOfType<PokerHandRankClipsCollection>(); return _instance; } }

		public List<HandRankClips> clips = new List<HandRankClips>();

		/// <summary>
		/// The clip of a full hand rank such as "Two Pair Kings": the rank it starts with, then the card it names
		/// (the rank's first clip when no card matches); null when the rank has no clips.
		/// </summary>
		public AudioClip GetSoundClipFromFullHandRank(string fullHandRank)
		{
			var s = (fullHandRank ?? string.Empty).Replace(" ", string.Empty).ToLower();
			var hr = clips.Find(c => c.handRank != TexasHandRank.Unknown && s.StartsWith(c.handRank.ToString().ToLower()));
			if (hr == null || hr.clips.Length == 0)
				return null;
			var rest = s.Substring(hr.handRank.ToString().Length);
			var cc = Array.Find(hr.clips, c => c.card.IsNotEmpty() && rest.Contains(c.card.ToLower()));
			return (cc ?? hr.clips[0]).normalClip;
		}
	}
}
